/*
 * Abstract save data for the ads addon, holding one stored payer flag.
 */
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.Utils;

using UnityEngine;





namespace GameLibrary.Revenue.Ads.SaveGame.Data
{
    [DataClass("RevenueAds User")]
    public abstract class RevenueAdsAddonUserData : AddonUserData
    {
        /// <summary>
        /// The false argument makes any use of this field a compiler warning, not an error.
        /// </summary>
        [System.Obsolete("Use GameApp.Instance.UserMgr.GetCurrentUser.IsPayer instead", false)]
        [Data("User is Payer")]
        public CryptedData<bool> UserIsPayer;
    }
}
