/*
 * Holds a skip method choice, currency or video, in SkipWith. OnClick has an empty body and sends
 * no event.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics
{
    public class ItemTimeSkippedFireAnalytics : MonoBehaviour
    {
        #region Types
        public enum SkipType
        {
            CURRENCY,
            VIDEO
        };
        #endregion
        
        #region Attributes
        public SkipType SkipWith;
        #endregion
        
        #region Unity
        public void OnClick()
        { }
        #endregion
    }
}
