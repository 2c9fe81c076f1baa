/*
 * Lists window identifiers. None, NONE and NullWindow are three names for the same value 0, so
 * they compare equal, and the first real window, S000_Splash, gets 1.
 */
namespace GameLibrary.Core.UI.Windows.Database
{
    /// Every window of the game: S = start, Z = loading, M = menus, G = gameplay, P = popups.
    public enum WindowId
    {
        None = 0,
        NONE = None,
        /// <summary>
        /// As value 0, this is the value of any WindowId field that is never set.
        /// </summary>
        NullWindow = None,

        S000_Splash,
        Z001_Loading,

        M001_Welcome,
        M100_Home,
        M200_Garage,
        M201_Garage,
        M202_Garage,
        M210_Garage,
        M250_Garage,
        M300_Rewards,
        M400_GamePlay,
        M401_GamePlay,

        G000_HUD,
        G001_Pause,
        G100_HUD,
        G101_Pause,

        P001_Settings,
        P002_Bundle,
        P100_RateUs,
        P200_Purchase,
        P300_Rewards,
        P301_Rewards,
        P302_Purchase,
        P303_Rewards,
        P304_Rewards,
        P305_Rewards,
        P400_Error,
        P401_Error,
        P402_Error,
        P403_Error,
        P404_Purchase,
        P500_AppExit,
        P900_Store
    }
}
