/*
 * Per-car save data: ownership, rank, three upgrade levels, owned paint colors and the selected
 * color. CheckGameValues aligns the saved color list with the colors currently available and
 * returns true when it changed anything. Color purchases index OwnedColors by the position
 * CarColor gives for a color, and the upgrade factors are read from tweak data by car type and
 * upgrade level.
 */
namespace DRATAVIO.ECDS2017.SaveGame.Data
{
  using System.Collections.Generic;
  using DRATAVIO.ECDS2017.Gameplay.Common;
  using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
  using DRATAVIO.ECDS2017.Gameplay.Tweaks;
  using GameLibrary.Core.App;
  using GameLibrary.Core.Data;
  using GameLibrary.Core.Data.Attributes;
  using GameLibrary.Core.SaveGame.Data;
  using GameLibrary.Core.Utils;
  using GameLibrary.Gameplay.Tweaks.Addons;

  [DataClass("Extreme 2017 Car Data")]
  public sealed class CarData : DataContainer
  {
    [Data("Car Id", 0, CarType.INVALID)]
    public CarType CarType;

    [Data("Owned")]
    public CryptedData<bool> Owned;

    [Data("Current Rank")]
    public int CurrentRank;

    [Data("Speed Upgrade Level")]
    public CryptedData<int> SpeedUpdadeLevel;

    [Data("Brake Upgrade Level")]
    public CryptedData<int> BrakeUpgradeLevel;

    [Data("Handling Upgrade Level")]
    public CryptedData<int> HandlingUpgradeLevel;

    /// <summary>
    /// One entry per available color, at the index that CarColor.GetIndex4CarColor returns; a
    /// stored true marks the color owned.
    /// </summary>
    [Child("Owned Colors")]
    public List<CryptedData<bool>> OwnedColors;

    [Data("Selected Color", 0, CarColorType.INVALID)]
    public CarColorType SelectedCarColor = CarColorType.INVALID;

    public bool CheckGameValues(ECDS2017TweaksData _tweaksData, CarInfo _carInfo, AvailableCarColors _carColors)
    {
      var retValue = false;
      //This is a new color
      for (var i = this.OwnedColors.Count; i < _carColors.Colors.Length; ++i)
      {
        var newColor = new CryptedData<bool>();
        this.OwnedColors.Add(newColor);
        retValue = true;
      }

      //This checks the stock color Id
      var idx = CarColor.GetIndex4CarColor(_carInfo.StockColor);
      // The stock color is forced to owned, so the car always has at least its stock paint.
      if (!this.OwnedColors[idx].StoredValue)
      {
        this.OwnedColors[idx].StoredValue = true;
        retValue = true;
      }

      // An unset selection falls back to the stock color.
      if (this.SelectedCarColor == CarColorType.INVALID)
      {
        this.SelectedCarColor = _carInfo.StockColor;
        retValue = true;
      }

      return retValue;
    }

    /// <summary>
    /// True only when the color is not owned yet.
    /// </summary>
    public bool CanPurchaseColor(CarColorType _color) { return this.CanPurchaseColor(CarColor.GetIndex4CarColor(_color)); }

    public bool PurchaseColor(CarColorType _color)
    {
      var idx = CarColor.GetIndex4CarColor(_color);
      if (this.CanPurchaseColor(idx))
      {
        this.OwnedColors[idx].StoredValue = true;
        return true;
      }
      return false;
    }

    public float GetHandlingFactor()
    {
      // Needs a live GameApp, because GetTweaksData returns null otherwise.
      var tweaksData = this.GetTweaksData();
      return tweaksData.GetHandlingFactor(this.CarType, this.HandlingUpgradeLevel.StoredValue);
    }

    public float GetSpeedFactor()
    {
      var tweaksData = this.GetTweaksData();
      return tweaksData.GetPowerFactor(this.CarType, this.SpeedUpdadeLevel.StoredValue);
    }

    public float GetBrakeFactor()
    {
      var tweaksData = this.GetTweaksData();
      return tweaksData.GetBrakeFactor(this.CarType, this.BrakeUpgradeLevel.StoredValue);
    }

    private bool CanPurchaseColor(int _index) { return !this.OwnedColors[_index].StoredValue; }

    private ECDS2017TweaksData GetTweaksData()
    {
      if (Singleton<GameApp>.IsInstanceValid)
      {
        var backendAddon = (TweaksBackendAddon)Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN);
        return (ECDS2017TweaksData)backendAddon.Data;
      }
      return null;
    }
  }
}
