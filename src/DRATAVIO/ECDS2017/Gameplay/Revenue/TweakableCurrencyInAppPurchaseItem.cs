/*
 * Store items that add a currency pack to the current user's wallet, with pack sizes and
 * hard-currency prices read from tweak data on each access. One family is bought with real money
 * and earns Quantity of its currency token when granted. The other is paid from the wallet's hard
 * currency, converts it into soft currency, and sends an analytics action on success. Concrete
 * sealed items choose the currency token and the pack id, and their Quantity and cost fall back to
 * 0 when no tweak data is found.
 */
namespace DRATAVIO.ECDS2017.Gameplay.Revenue
{
  using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
  using DRATAVIO.ECDS2017.Gameplay.Tweaks;
  using GameLibrary.Core.App;
  using GameLibrary.Core.SaveGame.Data;
  using GameLibrary.Core.Utils;
  using GameLibrary.Gameplay.Tweaks.Addons;
  using GameLibrary.Revenue.IAP.Addons.Data;
  using UnityEngine;

  public abstract class TweakableCurrencyInAppPurchaseItem : InAppPurchaseItem
  {
    public Sprite Image;

    public Sprite Icon;

    public override bool PurchaseWithRealMoney { get { return true; } }

    /// <summary>
    /// N0 gives a whole number with group separators, e.g. 12500 shows as 12,500 in an English
    /// culture.
    /// </summary>
    public override string QuantityDisplay { get { return this.Quantity.ToString("N0"); } }

    protected abstract string GetCurrencyToken { get; }

    protected abstract uint Quantity { get; }

    public override bool GivePurchaseImpl()
    {
      if (Singleton<GameApp>.IsInstanceValid)
      {
        // Only the wallet credit happens here, and the result of EarnOfCurrency is the purchase
        // result.
        return Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.Wallet.EarnOfCurrency(this.GetCurrencyToken, this.Quantity);
      }
      return false;
    }

    /// <summary>
    /// Returns null when the tweaks addon is missing or its data is not ECDS2017TweaksData, and the
    /// subclasses turn that into a quantity of 0.
    /// </summary>
    protected ECDS2017TweaksData GetTweakData()
    {
      var backendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
      if (backendAddon != null) return backendAddon.Data as ECDS2017TweaksData;
      return null;
    }
  }
  
  public abstract class TweakableCurrencyWithHardCurrencyInAppPurchaseItem : CurrencyWithHardCurrencyInAppPurchaseItem
  {
    public Sprite Image;

    public Sprite Icon;

    public Sprite PurchaseWithIcon;

    public override uint Price { get { return this.HardCurrencyCost; } }

    public override string PriceDisplay { get { return this.HardCurrencyCost.ToString("N0"); } }

    public override bool PurchaseWithRealMoney { get { return false; } }

    public override string QuantityDisplay { get { return this.Quantity.ToString("N0"); } }

    protected abstract uint HardCurrencyCost { get; }

    public override bool GivePurchaseImpl()
    {
      if (Singleton<GameApp>.IsInstanceValid)
      {
        var wallet = Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.Wallet;
        // Hard currency is spent first; if the wallet cannot cover HardCurrencyCost, nothing is
        // earned and false is returned.
        if (wallet.SpendOfCurrency("Hard", this.HardCurrencyCost))
        {
          // The soft amount granted is a tenth of Quantity with integer division, e.g. a pack
          // Amount of 5005 earns 500.
          var softCurrency = this.Quantity / 10u;
          if (wallet.EarnOfCurrency(this.GetCurrencyToken, softCurrency))
          {
            // The analytics action is sent only when both the spend and the earn succeed.
            new Analytics.Data.ConvertHard2SoftAnalyticsAction(ProductName, PriceDisplay).Send();
            return true;
          }
        }
      }
      return false;
    }

    protected ECDS2017TweaksData GetTweakData()
    {
      var backendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
      if (backendAddon != null) return backendAddon.Data as ECDS2017TweaksData;
      return null;
    }
  }

  [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Revenue/InApp/Purchases/Hard Currency")]
  public sealed class TweakableHardCurrencyInAppPurchaseItem : TweakableCurrencyInAppPurchaseItem
  {
    public PackHardCurrencyType PackId;

    protected override string GetCurrencyToken { get { return "Hard"; } }

    protected override uint Quantity
    {
      get
      {
        var tweaksData = this.GetTweakData();
        return (tweaksData == null) ? 0 : tweaksData.GetStoreCurrencyItem4Pack(this.PackId).Amount;
      }
    }
  }

  [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Revenue/InApp/Purchases/Soft Currency With Hard Currency")]
  public sealed class TweakableSoftCurrencyWithHardCurrencyInAppPurchaseItem : TweakableCurrencyWithHardCurrencyInAppPurchaseItem
  {
    public PackSoftCurrencyType PackId;

    protected override string GetCurrencyToken { get { return "Soft"; } }

    protected override uint Quantity
    {
      get
      {
        var tweaksData = this.GetTweakData();
        return (tweaksData == null) ? 0 : tweaksData.GetStoreCurrencyItem4Pack(this.PackId).Amount;
      }
    }

    protected override uint HardCurrencyCost
    {
      get
      {
        var tweaksData = this.GetTweakData();
        // The pack entry is cast to the soft-currency store item type to reach its hard-currency
        // price, so the tweak entry for PackId must be of that type.
        return (tweaksData == null) ? 0 : ((DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Store.Implementation.StoreSoftCurrencyItem)tweaksData.GetStoreCurrencyItem4Pack(this.PackId)).HardCurrencyPrice;
      }
    }
  }

  [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Revenue/InApp/Purchases/Soft Currency")]
  public sealed class TweakableSoftCurrencyInAppPurchaseItem : TweakableCurrencyInAppPurchaseItem
  {
    public PackSoftCurrencyType PackId;

    protected override string GetCurrencyToken { get { return "Soft"; } }

    protected override uint Quantity
    {
      get
      {
        var tweaksData = this.GetTweakData();
        return (tweaksData == null) ? 0 : tweaksData.GetStoreCurrencyItem4Pack(this.PackId).Amount;
      }
    }
  }
}
