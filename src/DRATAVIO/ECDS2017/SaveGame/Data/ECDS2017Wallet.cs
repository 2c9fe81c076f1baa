/*
 * Sets up the currencies this game uses: hard and soft currency, three upgrade-point currencies
 * and one blueprint currency per valid car type. Each gets two amounts at creation. Gameplay
 * grants blueprints for a car through EarnCarBlueprint, which also requests a save.
 */
using System;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.App;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.SaveGame.Data
{
    [DataClass("Extreme 2017 Wallet", 0u, 0u)]
    public sealed class ECDS2017Wallet : UserWallet
    {
        public const string UPGRADE_POINT_BRAKE_CURRENCY_TOKEN = "Upgrade Point Brake";
        public const string UPGRADE_POINT_HANDLING_CURRENCY_TOKEN = "Upgrade Point Handling";
        public const string UPGRADE_POINT_POWER_CURRENCY_TOKEN = "Upgrade Point Power";

		/// <summary>
		/// The name comes from the enum member name, so renaming a CarType member changes its
		/// blueprint currency name.
		/// </summary>
		public static string GetBlueprintCurrencyName(CarType _carType)
		{
			return string.Format("BluePrint {0}", Enum.GetName(typeof (CarType), _carType));
		}


		protected override void DefaultPostInitWithPropertiesCustom()
        {
            // Hard and soft currencies are added before the base init runs; the upgrade points and
            // blueprints are added after it.
            AddNewCurrencyTypeWithInitialAmount(HARD_CURRENCY_TOKEN, 50, 1000000);
            AddNewCurrencyTypeWithInitialAmount(SOFT_CURRENCY_TOKEN, 1000, 1000000);

            base.DefaultPostInitWithPropertiesCustom();

            AddNewCurrencyTypeWithInitialAmount(UPGRADE_POINT_BRAKE_CURRENCY_TOKEN, 0, 100000);
            AddNewCurrencyTypeWithInitialAmount(UPGRADE_POINT_HANDLING_CURRENCY_TOKEN, 0, 100000);
            AddNewCurrencyTypeWithInitialAmount(UPGRADE_POINT_POWER_CURRENCY_TOKEN, 0, 100000);

			foreach (CarType carType in Enum.GetValues(typeof(CarType)))
			{
				// INVALID gets no blueprint currency, matching the slot, which creates no car
				// record for it.
				if (carType == CarType.INVALID) continue;
				AddNewCurrencyTypeWithInitialAmount(GetBlueprintCurrencyName(carType), 0, 100000);
			}
        }

        #region PublicAPI

        /// <summary>
        /// Returns false, without earning or saving, when the car type has no blueprint currency.
        /// </summary>
        public bool EarnCarBlueprint(CarType _type, uint _amount)
        {
            var blueprint = GetBlueprintCurrencyName(_type);

            if (HasCurrencyType(blueprint))
            {
                EarnOfCurrency(blueprint, _amount);
				GameApp.Instance.RequestSaveGame(); // Force backup when personal money changes
				return true;
            }

            return false;
        }

		#endregion
	}
}
