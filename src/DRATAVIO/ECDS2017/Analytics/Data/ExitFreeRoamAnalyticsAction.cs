/*
 * Builds the exit_free_roam event from the current car (without class) and the zone stored in the
 * current slot, both read when ComputeParams runs.
 */
using System.Collections.Generic;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ExitFreeRoamAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Inheritance
        public ExitFreeRoamAnalyticsAction()
        { }
        #endregion
        
        #region Properties
        protected override string EventName => "exit_free_roam";
        #endregion
        
        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            Dictionary<string, object> ret = new Dictionary<string, object>(5);
            AddCarData(ret, false);
            AddCurrenZone(ret);
            return ret;
        }
        #endregion
    };
}
