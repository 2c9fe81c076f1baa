/*
 * Popup configuration asset that lets code close a popup: listeners added to OnClosePoupEvent run
 * when ClosePopup is called.
 */
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Utils;

namespace GameLibrary.Core.UI.Windows.ViewController
{
    //-----------------------------------------------------------------------
    // Public Class
    //-----------------------------------------------------------------------
    [UnityEngine.CreateAssetMenu(menuName = "Game Library/UI/Window Configuration/Generic Popup")]
    public class PopupWindowConfiguration : WindowConfiguration
    {
        /// <summary>
        /// Concrete UnityEvent subclass marked serializable, so Unity can store the field with the
        /// asset.
        /// </summary>
        [System.Serializable]
        public class ClosePoupEvent : UnityEngine.Events.UnityEvent { }

        /// <summary>
        /// The field is hidden from the inspector, so listeners are added from code. It is created
        /// inline, so it exists as soon as the asset is constructed.
        /// </summary>
        [UnityEngine.HideInInspector]
        public ClosePoupEvent OnClosePoupEvent = new ClosePoupEvent();

        //-----------------------------------------------------------------------
        // Popup
        //-----------------------------------------------------------------------
        public void ClosePopup()
        {            
            OnClosePoupEvent.Invoke();
        }        
    }
}
