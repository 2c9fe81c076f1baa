/*
 * Window controller that enables its back-input component in the foreground and disables it in the
 * background, each time after the base hook runs; a missing component is skipped.
 */
using UnityEngine;
using GameLibrary.Core.UI.Input.Model.Navigation;

namespace GameLibrary.Core.UI.Windows.ViewController
{
    public abstract class NavigationWindowViewController : WindowViewController
    {
        public GUIInputBack InputBack;

        protected internal override void OnForeground()
        {
            base.OnForeground();

            if (InputBack != null)
            {
                InputBack.enabled = true;
            }
        }

        protected internal override void OnBackground()
        {
            base.OnBackground();

            if (InputBack != null)
            {
                InputBack.enabled = false;
            }
        }
    }
}
