/*
 * Popup window controller whose CloseApp action ends the running application through Unity's
 * Application.Quit.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class AppExitWindowViewController : PopupWindowViewController
    {
        #region General Methods

        public void CloseApp()
        {
            Application.Quit();
        }

        #endregion General Methods
    }
}
