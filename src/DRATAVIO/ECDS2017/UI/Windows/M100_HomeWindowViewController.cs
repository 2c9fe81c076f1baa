/*
 * Home window: on configure it switches the garage camera to selection, and on show it hides the
 * loading overlay when its configuration asks for that.
 */
using DRATAVIO.ECDS2017.GarageCameraSystem;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class M100_HomeWindowViewController : ECDS2017NavigationWindowViewController
    {
        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();

            // A single attempt: if no manager exists yet, the camera is left as it is.
            GarageCameraManager cameraMgr = FindObjectOfType<GarageCameraManager>();
            if( cameraMgr != null )
            {
                cameraMgr.ChangeToSelectionCamera();
            }
        }

        protected internal override void OnShow()
        {
            base.OnShow();
            if( Configuration != null )
            {
                // A direct cast, so a configuration of another type throws here.
                ECDS2017WindowConfiguration cfg = ( ECDS2017WindowConfiguration )Configuration;
                if( cfg != null )
                {
                    if( cfg.HideLoading )
                    {
                        WindowMgr.HideLoading();
                    }
                }
            }
        }
    }
}
