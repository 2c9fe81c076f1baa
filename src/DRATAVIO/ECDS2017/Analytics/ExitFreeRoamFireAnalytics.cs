/*
 * On click, sends the exit_free_roam event, and only then calls the two AMenu methods.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics
{
    public class ExitFreeRoamFireAnalytics : MonoBehaviour
    {
        #region Inheritance
        public ExitFreeRoamFireAnalytics()
        { }
        #endregion

        #region Unity
        public void OnClick()
        {
            new ExitFreeRoamAnalyticsAction().Send();
            AMenu.mInstance.showRateCenter(2);
            AMenu.mInstance.exitDriving();
        }
        #endregion
    };
}
