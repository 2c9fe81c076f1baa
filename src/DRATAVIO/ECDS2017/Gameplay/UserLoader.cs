/*
 * Listens for the game app's new-game and load events while enabled, and runs one path for both: a
 * new game, or a load that reports success. It fetches the tweaks data from the tweaks backend
 * addon and has the current user check its game values against the tweaks, cars and car colors. It
 * saves when that check reports a change, then fires OnUserDataReadyEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.Utils;
using GameLibrary.Gameplay.Tweaks.Addons;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.SaveGame.Data;


namespace DRATAVIO.ECDS2017.Gameplay
{
    public class UserLoader : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        public AvailableCarColors CarColors;
        
        [SerializeField]
        public AvailableCars Cars;
        #endregion
        
        //UI
        public UserDataReadyEvent OnUserDataReadyEvent = new UserDataReadyEvent();
        
        #region Event Handlers
        //Behaviour methods
        private void OnEnable()
        {
            // Subscribes only when the GameApp singleton is valid; otherwise this enable attaches
            // no listeners.
            if (Singleton<GameApp>.IsInstanceValid)
            {
                var gameApp = Singleton<GameApp>.Instance;
                gameApp.OnGameNewEvent.AddListener(OnGameNewEventHandler);
                gameApp.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);
            }
        }
        
        private void OnDisable()
        {
            if (Singleton<GameApp>.IsInstanceValid)
            {
                var gameApp = Singleton<GameApp>.Instance;
                gameApp.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
                gameApp.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);
            }
        }
        
        private void OnGameNewEventHandler()
        {
            var gameApp = Singleton<GameApp>.Instance;
            var tweaksBackendAddon = gameApp.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
            var tweaks = tweaksBackendAddon.Data as ECDS2017TweaksData;
            var curUser = gameApp.UserMgr.GetCurrentUser as ECDS2017User;
            
            // A true result from CheckGameValues means the user data should be persisted.
            if (curUser.CheckGameValues(tweaks, Cars, CarColors))
            {
                gameApp.RequestSaveGame();
            }
            
            OnUserDataReadyEvent.Invoke();
        }
        
        /// <summary>
        /// A failed load (false) does nothing and raises no ready event.
        /// </summary>
        private void OnGameLoadedEventHandler(bool _loaded)
        {
            if (_loaded)
            {
                OnGameNewEventHandler();
            }
        }
        #endregion
        
        /// <summary>
        /// Serializable so Unity can serialize this UnityEvent subclass as a field.
        /// </summary>
        [System.Serializable]
        public class UserDataReadyEvent : UnityEvent { }
    }
}
