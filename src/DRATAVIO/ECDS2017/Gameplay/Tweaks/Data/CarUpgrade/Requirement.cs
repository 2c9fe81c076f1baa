/*
 * One upgrade or unlock requisite, checked and paid through the wallet. IsFullFilled compares the
 * car's saved level for the three level types. Otherwise it asks the wallet for Quantity of the
 * currency GetCurrencyName picks, and Consume spends that same currency. Consume does not check
 * anything itself, so the caller checks first, as UpgradeLevel.Consume does for all of a level's
 * requisites.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade
{
    /// One requisite: Quantity of a currency (soft, hard, the car's blueprints or upgrade points), or a stat of
    /// the car at level Quantity at least.
    [DataClass("Car Upgrade Requirement")]
    public sealed class Requirement : DataContainer
    {
        [Data("Type")]
        public CarUpgradeParameterType RequirementType;

        [Data("Quantity")]
        public int Quantity;

        public bool IsFullFilled(ECDS2017Wallet _wallet, CarData _carData, bool _notifyIfShort)
        {
            switch (RequirementType)
            {
                case CarUpgradeParameterType.NEEDED_POWER_LEVEL_AT:
                    // Level requisites only read the car's saved levels, and nothing is spent for
                    // them.
                    return _carData.SpeedUpdadeLevel.StoredValue >= Quantity;
                case CarUpgradeParameterType.NEEDED_BRAKE_LEVEL_AT:
                    return _carData.BrakeUpgradeLevel.StoredValue >= Quantity;
                case CarUpgradeParameterType.NEEDED_CONTROL_LEVEL_AT:
                    return _carData.HandlingUpgradeLevel.StoredValue >= Quantity;
            }
            // Quantity is cast to uint, so a negative value wraps to a very large amount.
            return _wallet.HasOfCurrencyAtLeast(GetCurrencyName(_carData.CarType), (uint)Quantity, _notifyIfShort);
        }

        /// Spends the currency of the requisite (a stat level is not spent).
        internal void Consume(ECDS2017Wallet _wallet, CarData _carData)
        {
            string currency = GetCurrencyName(_carData.CarType);
            // Skips spending when the requisite has no currency.
            if (currency != null)
            {
                _wallet.SpendOfCurrency(currency, (uint)Quantity);
            }
        }

        internal string GetCurrencyName(CarType _carId)
        {
            switch (RequirementType)
            {
                case CarUpgradeParameterType.SOFT_CURRENCY:
                    return UserWallet.SOFT_CURRENCY_TOKEN;
                case CarUpgradeParameterType.HARD_CURRENCY:
                    return UserWallet.HARD_CURRENCY_TOKEN;
                case CarUpgradeParameterType.BLUEPRINT:
                    // Blueprints are kept per car, so the token depends on the car being upgraded
                    // or unlocked.
                    return ECDS2017Wallet.GetBlueprintCurrencyName(_carId);
                case CarUpgradeParameterType.NEED_POWER_UPGRADE_POINT:
                    return ECDS2017Wallet.UPGRADE_POINT_POWER_CURRENCY_TOKEN;
                case CarUpgradeParameterType.NEED_BRAKE_UPGRADE_POINT:
                    return ECDS2017Wallet.UPGRADE_POINT_BRAKE_CURRENCY_TOKEN;
                case CarUpgradeParameterType.NEED_CONTROL_UPGRADE_POINT:
                    return ECDS2017Wallet.UPGRADE_POINT_HANDLING_CURRENCY_TOKEN;
            }
            // Null marks a requisite with no currency: the three stat levels and INVALID.
            return null;
        }
    }
}
