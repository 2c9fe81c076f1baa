/*
 * Sets up the action scene's player car. When the GameApp is valid, its Start coroutine applies
 * the saved audio volumes and moves this object to the spawn point matching the save slot's
 * selected spawn location. It then creates the slot's current car under this object and points the
 * camera, minimap and reposition tool at that car. If the chosen spawn point has a level loader,
 * it waits one real-time second and then asks it to load the next level.
 */
using System.Collections;
using UnityEngine;
using System.Linq;
using GameLibrary.Core;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Config;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.MiniMap;
using DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool;
using GameLibrary.Core.App.Utils;

namespace DRATAVIO.ECDS2017.Gameplay
{
    public class CarLoader : MonoBehaviour
    {
        public FollowMinimapTarget MiniMapFollowTarget;
        public RCC_Camera RCCCameraTarget;
        public AvailableCars AvailableCars;
        public AvailableCarColors CarColors;

        public SpawnLocationBehaviour[] SpawnLocations;

        /// <summary>
        /// Reads the car that SetSpawnCar handed to the RCC camera, so it is the spawned car only
        /// after Start has run.
        /// </summary>
        public Transform CarTransform
        {
            get
            {
                return RCCCameraTarget._playerCar;
            }
        }

        IEnumerator Start()
        {
            if (Singleton<GameApp>.IsInstanceValid)
            {
                ECDS2017AppConfig appCfg = (ECDS2017AppConfig)Singleton<GameApp>.Instance.AppData;
                ManagerAudio _audioMgr = Singleton<ManagerAudio>.Instance;
                _audioMgr.SetCarFxVolume(appCfg.CarFxVolume);
                _audioMgr.SetFxVolume(appCfg.FxVolume);
                _audioMgr.SetMusicVolume(appCfg.MusicVolume);

                ECDS2017Slot theSlot = Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();
                // The location is set before the car is created, so the car, created under this
                // object, appears at the spawn point.
                var levelLoader = SetSpawnLocation(theSlot.SelectedSpawnLocation);
                SetSpawnCar(theSlot, theSlot.CurrentCarData.CarType);

                if (levelLoader != null)
                {
                    // WaitForSecondsRealtime ignores Time.timeScale, so the delay holds even when
                    // game time is paused or slowed.
                    yield return new WaitForSecondsRealtime(1.0f);
                    levelLoader.LoadNextLevel();
                }
            }
            else
            {
                Debug.Log("[CarLoader] - Start: GameApp Instance is not valid!");
            }
        }

        /// <summary>
        /// Picks the first SpawnLocationBehaviour whose SpawnLocation equals the given one. With a
        /// null location or no match, nothing moves and null is returned, so Start skips the level
        /// load.
        /// </summary>
        private WaitForNextLevel SetSpawnLocation(SpawnLocation _spawnLocation)
        {
            if (_spawnLocation != null)
            {
                SpawnLocationBehaviour _configuredSpawn = SpawnLocations.FirstOrDefault((_location) => _location.SpawnLocation == _spawnLocation);
                if (_configuredSpawn != null)
                {
                    Transform _spawnLocTransform = _configuredSpawn.transform;
                    transform.SetPositionAndRotation(_spawnLocTransform.position, _spawnLocTransform.rotation);
                    return _configuredSpawn.LevelLoader;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the first CarInfo with a matching CarType is used. If none matches, no car is
        /// spawned and the camera and minimap keep their previous targets.
        /// </summary>
        private void SetSpawnCar(ECDS2017Slot _theSlot, Common.Enums.CarType _spawnCarType)
        {
            foreach (CarInfo _carInfo in AvailableCars.Cars)
            {
                if (_spawnCarType == _carInfo.CarType)
                {


                    Transform _spawnedCar = _carInfo.InstanciateActionCar(this.gameObject.transform, _theSlot.CurrentCarData, CarColors).transform;
                    if (_spawnedCar != null)
                    {
                        this.RCCCameraTarget._playerCar = _spawnedCar;
                        this.MiniMapFollowTarget.Target = _spawnedCar;

                        // Gives the spawned car's reposition component a reference back to this
                        // loader; the car must carry AxesRepositionCarBehaviour.
                        _spawnedCar.GetComponent<AxesRepositionCarBehaviour>().SetCarLoader(this);
                        return;
                    }

                }
            }
        }
    }
}
