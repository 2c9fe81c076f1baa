/*
 * Shows the welcome screen: it localizes the tap label, hides the loading overlay once the window
 * shows, and before showing starts a coroutine that waits for the garage camera manager and
 * switches it to the selection camera.
 */
using System.Collections;
using GameLibrary.Core.UI.Windows.ViewController;
using DRATAVIO.ECDS2017.GarageCameraSystem;
using GameLibrary.Core.App.Utils;
using GameLibrary.Core.Utils.CustomYields;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class M001_WelcomeWindowViewController : NavigationWindowViewController
    {
        public TMP_Text TapToStartLabel;

        protected internal override void OnTranslate()
        {
            base.OnTranslate();
            TapToStartLabel.text = TranslationMgr.GetString( "STR_TAP_TO_CONTINUE" );
        }

        protected internal override void OnPreShow( bool _forward )
        {
            base.OnPreShow( _forward );
            // Started on this window's MonoBehaviour, so Unity stops it if the window object is
            // disabled or destroyed.
            StartCoroutine( SwapCamera() );
        }

        protected internal override void OnShow()
        {
            base.OnShow();
            WindowMgr.HideLoading();
        }

        static IEnumerator SwapCamera()
        {
            while( true )
            {
                // Checks every half second until a GarageCameraManager exists, switches it once
                // and ends; it keeps looping for as long as none is found.
                GarageCameraManager cameraManager = FindObjectOfType<GarageCameraManager>();
                if( cameraManager != null )
                {
                    cameraManager.ChangeToSelectionCamera();
                    yield break;
                }
                yield return new Wait4SecondsRealtime( .5f );
            }
        }
    }
}
