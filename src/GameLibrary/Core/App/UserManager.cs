using GameLibrary.Core.SaveGame.Data;

namespace GameLibrary.Core.App
{
    /// Keeps the user that the running game plays with.
    public sealed class UserManager
    {
        public UserData GetCurrentUser { get; internal set; }
    }
}
