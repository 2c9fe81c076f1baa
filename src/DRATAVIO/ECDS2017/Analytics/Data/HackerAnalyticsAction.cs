/*
 * Defines the hacker event, which carries no parameters: ComputeParams returns a new empty
 * dictionary each time, so only the event name identifies it.
 */
using System.Collections.Generic;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class HackerAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Inheritance
        public HackerAnalyticsAction()
        { }
        #endregion
        
        #region Properties
        protected override string EventName => "hacker";
        #endregion
        
        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            return new Dictionary<string, object>(0);
        }
        #endregion
    };
}
