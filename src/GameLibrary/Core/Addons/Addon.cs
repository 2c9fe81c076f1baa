/*
 * Gives add-ons a shared lifecycle. Each add-on registers itself with the live GameApp when it is
 * constructed, is initialized through a coroutine that the app runs, and can later be
 * deinitialized. Backend add-ons read per-user data from the current user under their own name.
 * Backend-dependant add-ons look up a backend add-on by the configured name and forward user-data
 * requests to it.
 */
using System.Collections;
using UnityEngine;
using GameLibrary.Core.Utils;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Addons.Interfaces;

namespace GameLibrary.Core.Addons
{
    public abstract class Addon : IAddon
    {
        protected abstract IEnumerator InitializeImpl(GameApp _theApp);
        protected abstract void DeinitializedImpl();

        public bool IsInitialized { get; protected set; }

        public AddonData AddonData { get; private set; }
        public AddonConfig AddonConfig { get; private set; }

        protected Addon(AddonConfig _config)
        {
            AddonConfig = _config;

            // Registration is skipped when no GameApp instance is valid, so the app does not know
            // about an add-on built at that point.
            if (GameApp.IsInstanceValid)
            {
                GameApp.Instance.RegisterAddon(this);
            }
        }

        public abstract AddonUserData GetAddonUserData();

        /// <summary>
        /// Initialize never sets IsInitialized itself, so InitializeImpl must set it; otherwise
        /// later calls run it again and Deinitialize does nothing. Yielding the started coroutine
        /// makes the caller wait until InitializeImpl has finished.
        /// </summary>
        public IEnumerator Initialize(GameApp _theApp)
        {
            if (!IsInitialized)
            {
                yield return _theApp.StartCoroutine(InitializeImpl(_theApp));
            }
        }

        public void SetData(AddonData _addonData)
        {
            AddonData = _addonData;
        }
        
        public void Deinitialize()
        {
            if (IsInitialized)
            {
                DeinitializedImpl();

                IsInitialized = false;
            }
        }
    }
    
    public abstract class BackendAddon : Addon, IBackendAddon
    {
        protected abstract string AddonName { get; }

        protected BackendAddon(BackendAddonConfig _config): base(_config)
        {
        }

        public abstract AddonData CreateAddonData();

        public override AddonUserData GetAddonUserData()
        {
            if (GameApp.IsInstanceValid)
            {
                var userData = GameApp.Instance.UserMgr.GetCurrentUser; 

                if (userData != null)
                {
                    return userData.GetAddonData(AddonName);
                }
            }

            return null;
        }
    }

    public abstract class BackendDependantAddon : Addon
    {
        protected IBackendAddon m_backend;

        protected BackendDependantAddon(AddonConfig _config) : base(_config)
        {
        }

        public override AddonUserData GetAddonUserData()
        {
            return m_backend?.GetAddonUserData();
        }

        protected override IEnumerator InitializeImpl(GameApp _instance)
        {
            // Resumes on the next frame before the lookup. The add-on copies the backend's
            // initialized flag at that moment, so it stays uninitialized if the backend is not
            // initialized yet.
            yield return null;

            if (GameApp.IsInstanceValid)
            {
                m_backend = GameApp.Instance.GetAddon<IBackendAddon>(AddonConfig.AddonName);
                IsInitialized = m_backend.IsInitialized;
            }
        }
        protected override void DeinitializedImpl()
        {
            m_backend = null;
        }
    }
}
