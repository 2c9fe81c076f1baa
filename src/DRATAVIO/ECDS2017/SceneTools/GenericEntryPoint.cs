/*
 * Trigger volume that loads or unloads a level when a collider on a chosen layer enters it.
 * Activations are spaced by a cooldown and can be limited to one. Loading either shows the UI
 * addon's loading window, which is handed the level loader, or calls the loader directly.
 */
using GameLibrary.Core.App.Utils;
using UnityEngine;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using DRATAVIO.ECDS2017.UI.Windows;

namespace DRATAVIO.ECDS2017.SceneTools
{
    public class GenericEntryPoint : MonoBehaviour
    {
        [Header("Loading Window")]
        public bool UseLoadingWindow = true;
        public LoadingWindowViewConfiguration LoadingConfiguration;
        public float cooldown = 0.5f;
        private float nextActivationTime = -1f;

        public WaitForNextLevel SceneToHandle;

        public bool unload;
        public LayerMask detectedLayer;
        public bool onlyOneTime;

        bool used;

        void Awake()
        {
        }

        private void OnTriggerEnter(Collider _other)
        {
            if (used && onlyOneTime) return;
            // After an activation at time 10 with cooldown 0.5, entries up to and including 10.5
            // are ignored.
            if (nextActivationTime >= Time.time) { return; }
            // Passes only when the collider's layer bit is already in the mask; layer 8, for
            // example, needs bit 256 set.
            if (detectedLayer.value != (detectedLayer.value | (1 << _other.gameObject.layer))) { return; }

            // The cooldown starts even when the scene-state check below then returns early.
            nextActivationTime = Time.time + cooldown;

            if (!unload)
            {
                if (SceneToHandle.IsSceneLoaded) return;
                // used is set only when a load or unload actually starts, so onlyOneTime counts
                // real actions.
                used = true;

                // Show the loading window if needed, then LoadNextLevel
                if (UseLoadingWindow)
                {
                    var uiAddon = GameApp.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
                    LoadingConfiguration.NextLevelLoader = SceneToHandle;
                    uiAddon.WindowManager.ShowLoading(LoadingConfiguration);
                }
                else
                {
                    SceneToHandle.LoadNextLevel();
                }
            }
            else
            {
                if (!SceneToHandle.IsSceneLoaded) return;
                used = true;
                SceneToHandle.UnLoadNextLevel();
            }
        }
    }
}
