/*
 * Describes each window of the database with serializable per-window settings. WindowContext and
 * NavigationQueueAction hold only None here, so any field of those types has one possible value.
 */
using System;
using System.Collections.Generic;
using GameLibrary.Core.UI.Windows.Animation.Model;

namespace GameLibrary.Core.UI.Windows.Database
{
    public enum WindowType
    {
        Navigation,
        Popup,
        Loading
    }

    public enum WindowContext
    {
        None
    }

    public enum NavigationQueueAction
    {
        None
    }

    /// A window of the database: its prefab (a Resources path), how it animates, and how it navigates.
    [Serializable]
    public class WindowData
    {
        public WindowId WindowId;
        public WindowType WindowType;
        /// <summary>
        /// PrefabPath starts empty and every list starts empty, so a new entry has empty values
        /// rather than null.
        /// </summary>
        public string PrefabPath = "";
        public List<GUIAnimation> Animations = new List<GUIAnimation>();
        public bool ResetAtHide;
        public bool WillHideAllWindows;
        public bool WillHideAllPopups;

        [UnityEngine.Header("Navigation")]
        public int Level;
        public bool CantGoBack;
        public bool ClearHistory;
        public List<WindowId> Connections = new List<WindowId>();
        public List<WindowId> SpecificPreload = new List<WindowId>();
        public List<WindowId> SpecificUnload = new List<WindowId>();

        [UnityEngine.Header("Popup")]
        public int Priority;
        /// <summary>
        /// CanBeDismissed starts true, unlike the other flags, which start false.
        /// </summary>
        public bool CanBeDismissed = true;
        public List<WindowId> AllowedWindows = new List<WindowId>();
        public List<WindowId> ForbiddenWindows = new List<WindowId>();
        public NavigationQueueAction NavigationQueueAction;
        public string Effect = "";
    }
}
