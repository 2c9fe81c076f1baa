/*
 * Base controller for loading windows that pauses the game through the time manager addon while
 * the window is shown and resumes it when the window is hidden.
 */
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.OnLine.Time.Addons;

namespace GameLibrary.Core.UI.Windows.ViewController
{
    //-----------------------------------------------------------------------
    // Public Class
    //-----------------------------------------------------------------------
    public abstract class LoadingWindowViewController : WindowViewController
    {
        //-----------------------------------------------------------------------
        // Private Members
        //-----------------------------------------------------------------------
        TimeManagerBackendAddon m_timeAddon = null;

        //-----------------------------------------------------------------------
        // Protected Parents Override
        //-----------------------------------------------------------------------
        protected internal override void OnShow()
        {            
            base.OnShow();

            // A non-null m_timeAddon marks a pause this window already holds, so a second OnShow
            // does not pause again. Without a valid GameApp or time addon, nothing is paused.
            if (m_timeAddon == null && Singleton<GameApp>.IsInstanceValid)
            {
                m_timeAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;

                if (m_timeAddon != null)
                {
                    m_timeAddon.PauseGame();
                }
            }
        }

        protected internal override void OnHide()
        {
            if (m_timeAddon != null)
            {
                // Resuming and clearing the reference lets the next show pause again. The base
                // OnHide runs last, after the game has resumed.
                m_timeAddon.ResumeGame(false);
                m_timeAddon = null;
            }
            
            base.OnHide();
        }
    }
}
