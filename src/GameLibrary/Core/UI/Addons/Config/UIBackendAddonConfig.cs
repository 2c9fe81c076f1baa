/*
 * Editor asset that configures the UI addon: the canvas prefab, the window table with the loading
 * and initial windows, the preload and unload strategies with their delays, and the unload flags.
 * CreateAddon hands this asset to the new UIBackendAddon, which casts its AddonConfig back to this
 * type to initialise the WindowManager.
 */
using System;
using System.Collections.Generic;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Core.UI.Windows.Controller.MemoryManagement;
using GameLibrary.Core.UI.Windows.Database;
using UnityEngine;

namespace GameLibrary.Core.UI.Addons.Config
{
    [CreateAssetMenu(menuName = "Game Library/Addons/UI/Backend")]
    public sealed class UIBackendAddonConfig : BackendAddonConfig
    {
        [Header("Canvas")]
        public GameObject CanvasPrefab;

        [Header("Windows")]
        public List<WindowData> WindowsData = new List<WindowData>();
        public WindowId LoadingWindow;
        public WindowId InitialWindow;

        [Header("Memory")]
        public WindowCategory PreLoadStrategy;
        public float PreLoadDelay = -1f;
        public WindowCategory UnLoadStrategy;
        public float UnLoadDelay = -1f;

        [Header("Unload")]
        public bool StopAllCoroutines;
        public bool CancelAllInvokes;

        /// <summary>
        /// Names the addon class that CreateAddon builds; the two must stay in step.
        /// </summary>
        public override Type GetAddonType { get { return typeof(UIBackendAddon); } }

        /// After the save serializers (the Dual serializer is ring 1): the locale comes from the app data.
        public override int Ring { get { return 2; } }

        public override Addon CreateAddon()
        {
            return new UIBackendAddon(this);
        }
    }
}
