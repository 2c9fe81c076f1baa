using System;
using GameLibrary.Core.UI.Windows.Database;
using UnityEngine;

namespace GameLibrary.Core.UI.Windows.Animation.Model
{
    public enum GUIAnimationContext
    {
        None,
        Entry,
        EntryReturning,
        Exit,
        ExitReturning,
        Loop
    }

    /// A window's animation for a context, against a reference window (NullWindow: any).
    [Serializable]
    public class GUIAnimation
    {
        public GUIAnimationContext AnimationContext;
        public WindowId WindowId;
        public AnimationClip Animation;
    }
}
