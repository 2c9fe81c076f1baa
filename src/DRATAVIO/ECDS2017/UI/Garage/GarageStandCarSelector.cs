/*
 * Shows the car stand in the garage: it spawns the car chosen in the current save slot under this
 * object, swaps it when ChangeCar is called, and repaints it through ChangePaint. While enabled it
 * listens for the app's new-game and game-loaded events. If the app is already ready with a user,
 * it loads the slot's car at once. The car is looked up first in CarList and then in DebugCarList;
 * if neither has it, the InvalidCarSelected object is shown.
 */
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Utils;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Garage
{
    public class GarageStandCarSelector : MonoBehaviour
    {
        public GameObject InvalidCarSelected;
        
        public AvailableCarColors CarColors;
        public AvailableCars CarList;
        public AvailableCars DebugCarList;
        
        private GameObject m_selectedCar;
        private ECDS2017Slot m_theSlot;

        #region MonoBehaviour Methods

        private void OnEnable()
        {
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }
            var gameApp = Singleton<GameApp>.Instance;
            
            // Listeners are added even before the app is ready, so a later new or loaded game
            // still spawns the car.
            gameApp.OnGameNewEvent.AddListener(OnGameNewEventHandler);
            gameApp.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);

            if (!gameApp.IsReady)
            {
                return;
            }
            var user = gameApp.UserMgr.GetCurrentUser;

            if (user != null)
            {
                OnGameNewEventHandler();
            }
        }

        private void OnDisable()
        {
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }
            // The slot is read again by the next new-game or load handler.
            m_theSlot = null;
            
            var gameApp = Singleton<GameApp>.Instance;
            gameApp.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
            gameApp.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);
        }

        #endregion

        #region Public Methods

        public void ChangeCar(CarType _carType)
        {
            var car = CarList.Cars.FirstOrDefault(_item => _item.CarType == _carType);
            if (car == null)
            {
                car = DebugCarList.Cars.FirstOrDefault(_item => _item.CarType == _carType);
                
                if (car == null)
                {
                    // The previous car stays in place; only the warning object is shown.
                    InvalidCarSelected.SetActive(true);
                    return;
                }
            }
            
            ActivateCar(car);
        }

        public void ChangePaint(CarColor _color)
        {
            // Requires a car already spawned by ActivateCar, whose CarStatus applies the colour.
            m_selectedCar.GetComponent<CarStatus>().SetColor(_color);
        }

        #endregion

        #region Private Methods

        private void OnGameNewEventHandler()
        {
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }
            
            var gameApp = Singleton<GameApp>.Instance;
            
            var user = gameApp.UserMgr.GetCurrentUser;
            // The slot is typed to this game's slot, which carries the selected car type and the
            // per-car data.
            m_theSlot = user.GetCurrentSlot<ECDS2017Slot>();

            ChangeCar(m_theSlot.SelectedCarType);
            
            (gameApp.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon)?.WindowManager.HideLoading();
        }

        private void OnGameLoadedEventHandler(bool _loaded)
        {
            if (_loaded)
            {
                OnGameNewEventHandler();
            }
        }

        private void ActivateCar(CarInfo _carInfo)
        {
            if (m_selectedCar != null)
            {
                // The old model is destroyed before spawning, so only one car stands in the
                // garage.
                Destroy(m_selectedCar);
            }
            
            InvalidCarSelected.SetActive(false);
            // Instantiate the new car
            m_selectedCar = _carInfo.InstanciateGarageCar(gameObject.transform, m_theSlot.GetCarData(_carInfo.CarType), CarColors);
        }
        
        #endregion
    }
}
