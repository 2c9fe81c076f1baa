using GameLibrary.Core.App;
using UnityEngine;

namespace GameLibrary.Core.Logic
{
    /// The game's own logic that GameApp starts once the addons are initialised and stops at the end.
    public abstract class GameManager : ScriptableObject
    {
        public abstract void Initialize(GameApp _theApp);
        public abstract void Terminate(GameApp _theApp);

        internal virtual void OnHacked()
        {
        }
    }
}
