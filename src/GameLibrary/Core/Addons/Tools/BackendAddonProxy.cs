using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.Utils;
using UnityEngine;

namespace GameLibrary.Core.Addons.Tools
{
    /// A scene component that finds a backend addon by name and re-exposes its events to the scene.
    public abstract class BackendAddonProxy<T> : MonoBehaviour where T : BackendAddon
    {
        protected T m_theBackendAddon;

        protected abstract string AddonName { get; }

        private void Start()
        {
            if (Singleton<GameApp>.IsInstanceValid)
            {
                m_theBackendAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(AddonName) as T;
            }
            StartImpl();
        }

        protected virtual void StartImpl()
        {
        }

        protected virtual void OnDestroy()
        {
            m_theBackendAddon = null;
        }
    }
}
