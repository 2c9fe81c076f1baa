/*
 * Defines a time-limited starter pack bought with real money that grants 90 hard currency, 25000
 * soft currency and 40 blueprints for one car. GivePurchaseImpl credits these three to the current
 * user's wallet in order. If a later credit fails, it spends back the amounts already credited.
 * Only when all three succeed does it mark the limited-time offer as consumed and return true. The
 * quantity text is translated once, when first read, and then cached.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Revenue.IAP.Addons;
using GameLibrary.Revenue.IAP.Addons.Data;
using GameLibrary.Revenue.IAP.SaveGame.Data;
using UnityEngine;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using CarType = DRATAVIO.ECDS2017.Gameplay.Common.Enums.CarType;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Gameplay.Revenue
{
	[CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Revenue/InApp/Purchases/Starter Pack")]
	public sealed class StarterPackInAppPurchaseItem : TimeLimitedInAppPurchaseItem
	{
		public int ExpireInDays;
		public Sprite Image;

		/// <summary>
		/// The offer length comes from the ExpireInDays value set on the asset.
		/// </summary>
		public override int DurationInDays { get { return ExpireInDays; } }

		// Discounts
		public override int Discount { get { return 89; } }

		// Values related with real money
		public override bool PurchaseWithRealMoney { get { return true; } }

		// Texts
		public override string QuantityDisplay
		{
			get
			{
				// The first read needs the UI addon to get the translation, and later reads return
				// the cached string.
				if (string.IsNullOrEmpty(m_quantity2Display))
				{
					UIBackendAddon _addonUI = (UIBackendAddon)GameApp.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(UIBackendAddon.ADDON_TOKEN);
					m_quantity2Display = _addonUI.TranslationMgr.GetString("STR_BUNDLE_1");
				}
				return m_quantity2Display;
			}
		}

		private string m_quantity2Display;

		// Values
		public uint HardCurrencyAmount { get { return 90; } }
		public uint SoftCurrencyAmount { get { return 25000; } }
		public CarType Car4Blueprint { get { return CarType.SC04_SUPERWASP; } }
		public uint BlueprintQuantity { get { return 40; } }

		// Callback
		public override bool GivePurchaseImpl()
		{
			// Returns false with no change when there is no valid GameApp.
			if (Singleton<GameApp>.IsInstanceValid)
			{
				UserData _theUser = GameApp.Instance.UserMgr.GetCurrentUser;
				var _theWallet = _theUser.Wallet;

				// Each credit runs only if the one before it succeeded.
				if (_theWallet.EarnOfCurrency("Hard", HardCurrencyAmount))
				{
					if (_theWallet.EarnOfCurrency("Soft", SoftCurrencyAmount))
					{
						if (_theWallet.EarnOfCurrency(ECDS2017Wallet.GetBlueprintCurrencyName(Car4Blueprint), BlueprintQuantity))
						{
							RevenueInAppAddonUserData _theInAppUserData = (RevenueInAppAddonUserData)_theUser.GetAddonData(RevenueInAppBackendAddon.ADDON_TOKEN);
							// The offer is consumed only after all three credits succeed.
							_theInAppUserData.ConsumeLimitedTimeOffer(this);

							return true;
						}
						else
							_theWallet.SpendOfCurrency("Soft", SoftCurrencyAmount);
					}
					// Reached when the soft credit or the blueprint credit fails, so the hard
					// currency is always taken back on any partial grant.
					_theWallet.SpendOfCurrency("Hard", HardCurrencyAmount);
				}
			}
			
			return false;
		}
	}
}
