using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Utils;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    /// A car of the garage: its picture, its stock paint and its prefabs for the garage stand and for driving.
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Car/Info")]
    public class CarInfo : ScriptableObject
    {
        public CarType CarType;
        public Sprite CarSprite;
        public CarColorType StockColor;
        public GameObject GarageCarPrefab;
        public GameObject ActionCarPrefab;

        /// The car's name as shown: the translation of STR_ and its id (the keys AvailableCars.LocalizationHelper lists).
        public static string GetDisplayName(CarType _carType)
        {
            UIBackendAddon ui = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
            return ui.TranslationMgr.GetString("STR_" + _carType);
        }

        public GameObject InstanciateGarageCar(Transform _parent, CarData _carData, AvailableCarColors _carColors)
        {
            return Instanciate(GarageCarPrefab, _parent, _carColors.GetMaterial4CarColor(StockColor), _carColors.GetMaterial4CarColor(_carData.SelectedCarColor));
        }

        public GameObject InstanciateActionCar(Transform _parent, CarData _carData, AvailableCarColors _carColors)
        {
            return Instanciate(ActionCarPrefab, _parent, _carColors.GetMaterial4CarColor(StockColor, false), _carColors.GetMaterial4CarColor(_carData.SelectedCarColor, false));
        }

        /// The prefab is made with the stock paint: its renderers of that paint get the car's own.
        private static GameObject Instanciate(GameObject _prefab, Transform _parent, Material _stockPaint, Material _paint)
        {
            GameObject car = Instantiate(_prefab, _parent, false);
            foreach (Renderer body in car.GetComponentsInChildren<Renderer>(true).Where(_renderer => _renderer.sharedMaterial == _stockPaint))
            {
                body.sharedMaterial = _paint;
            }
            return car;
        }
    }
}
