/*
 * Sells one car paint color for soft currency. The cost is looked up in tweak data for the
 * configured Color, so Price, PriceDisplay and the charge in GivePurchaseImpl all read the same
 * value. A purchase goes through the current user's wallet and the selected car of the current
 * slot: the color must not be owned yet, the soft currency is spent, and then the car marks the
 * color owned.
 */
namespace DRATAVIO.ECDS2017.Gameplay.Revenue
{
  using DRATAVIO.ECDS2017.Gameplay.Common;
  using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
  using DRATAVIO.ECDS2017.Gameplay.Tweaks;
  using DRATAVIO.ECDS2017.SaveGame.Data;
  using GameLibrary.Core.App;
  using GameLibrary.Core.SaveGame.Data;
  using GameLibrary.Core.Utils;
  using GameLibrary.Revenue.IAP.Addons.Data;
  using UnityEngine;

  [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Revenue/InApp/Purchases/Car Paint")]
  public sealed class TweakableCarPaintInAppPurchaseItem : InAppPurchaseItem
  {
    public CarColorType Color;

    public override uint Price { get { return this.SoftCurrencyCost; } }

    public override string PriceDisplay { get { return this.SoftCurrencyCost.ToString(); } }

    public override bool PurchaseWithRealMoney { get { return false; } }

    public override string QuantityDisplay { get { return "1"; } }

    /// <summary>
    /// Read from tweak data on every access, so a change in tweak data shows up at once; tweak data
    /// must be loaded when this is read.
    /// </summary>
    private uint SoftCurrencyCost { get { return this.GetTweakData().GetCarPaintCustomization(this.Color).SoftCurrenctPrice; } }

    public override bool GivePurchaseImpl()
    {
      if (Singleton<GameApp>.IsInstanceValid)
      {
        var user = Singleton<GameApp>.Instance.UserMgr.GetCurrentUser;
        var wallet = user.Wallet;
        var slot = user.GetCurrentSlot<ECDS2017Slot>();
        var car = slot.CurrentCarData;
        // Ownership is checked before spending, so a color that is already owned costs nothing and
        // the purchase returns false.
        if (car.CanPurchaseColor(this.Color) && wallet.SpendOfCurrency("Soft", this.SoftCurrencyCost))
        {
          return car.PurchaseColor(this.Color);
        }
      }
      return false;
    }

    private ECDS2017TweaksData GetTweakData()
    {
      var backendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(GameLibrary.Gameplay.Tweaks.Addons.TweaksBackendAddon.ADDON_TOKEN) as GameLibrary.Gameplay.Tweaks.Addons.TweaksBackendAddon;
      if (backendAddon != null) return backendAddon.Data as ECDS2017TweaksData;
      return null;
    }
  }
}
