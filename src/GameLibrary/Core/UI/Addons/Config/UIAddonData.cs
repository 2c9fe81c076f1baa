/*
 * Addon data of the UI addon: it holds the locale that UIBackendAddon loads at start, with English
 * given as the default.
 */
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Data.Attributes;
using UnityEngine;

namespace GameLibrary.Core.UI.Addons.Config
{
    [DataClass("UI Addon Data")]
    public sealed class UIAddonData : AddonData
    {
        [Data("Locale", SystemLanguage.English)]
        public SystemLanguage Locale { get; set; }
    }
}
