/*
 * Asset for the tweaks backend addon. CreateAddon builds a TweaksBackendAddon that holds this
 * config. The fields hold the tweaks TextAsset, the compression flag, level and password, the
 * serializer name and two data class names. OnTweaksLoadedEvent sits on the config, so other
 * components reach it through the addon's AddonConfig, as the tweaks proxy does.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.App;
using GameLibrary.Gameplay.Tweaks.Addons.Data;

namespace GameLibrary.Gameplay.Tweaks.Addons.Config
{
    [CreateAssetMenu(menuName = "Game Library/Addons/Tweaks/Backend")]
    public sealed partial class TweaksBackendAddonConfig : BackendAddonConfig
    {
        #region IDE Events
        [Serializable]
        public class TweaksLoadedEvent : UnityEvent {}
        #endregion IDE Events

        #region Public Fields
        public TweaksLoadedEvent OnTweaksLoadedEvent = new TweaksLoadedEvent();

        public bool IsCompressed = false;
        public TextAsset TweaksData;
        public string SerializerName = "BinaryStream";
        public string InputFileDataClassName = "InputFileData";
        public string TweaksDataClassName = "TweaksData";
        public int CompressionLevel = 3;
        public string CompressionPassword = string.Empty;
        #endregion Public Fields

        #region Public Properties
        public override Type GetAddonType { get { return typeof(TweaksBackendAddon); } }
        public override int Ring { get { return 1; } }
        #endregion Public Properties

        #region BackendAddonConfig
        /// <summary>
        /// Each call returns a new addon instance bound to this same config.
        /// </summary>
        public override Addon CreateAddon()
        {
            return new TweaksBackendAddon(this);
        }
        #endregion BackendAddonConfig
    }
}
