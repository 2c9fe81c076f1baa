// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics, see README): records and prints the custom
// dimension it is given.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static string CustomDimension01 { get; private set; }

        public static void SetCustomDimension01(string _dimension)
        {
            CustomDimension01 = _dimension;
            Debug.Log("GameAnalytics: custom dimension 01 " + _dimension);
        }
    }
}
