/*
 * Asset listing car infos, with lookups by car type that return the first match's sprite or the
 * whole entry. A private method also requests a fixed list of translation keys from the UI backend
 * addon's translation manager.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using UnityEngine;
using System.Linq;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Car/Info/List")]
    public class AvailableCars : ScriptableObject
    {
        public CarInfo[] Cars;

        /// <summary>
        /// Scans linearly in array order; null is returned when no entry has that type.
        /// </summary>
        public Sprite GetSprite4CarType(CarType _carId)
        {
            int _length = Cars.Length;
            for (int i = 0; i != _length; i++)
            {
                var _carItem = Cars[i];
                if(_carItem.CarType == _carId)
                {
                    return _carItem.CarSprite;
                }
            }
            return null;
        }

        /// <summary>
        /// Yields FirstOrDefault's default value when no entry matches.
        /// </summary>
        public CarInfo GetCarInfo4CarType(CarType _carId)
        {
            return Cars.FirstOrDefault(_item => _item.CarType == _carId);
        }

        /// <summary>
        /// Fetches each key from TranslationMgr and discards the returned strings. It needs a
        /// GameApp instance whose addon under ADDON_TOKEN is a UIBackendAddon.
        /// </summary>
        private void LocalizationHelper()
        {
            UIBackendAddon m_UIBackendAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
            m_UIBackendAddon.TranslationMgr.GetString("STR_SC01_MAXI5");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SC02_SUPERLIGHT");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SC03_GALLOPGT");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SC04_SUPERWASP");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SC05_SUPERTURISMO");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SC06_REBEL");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SC07_FORZONGTX");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SC08_HYPERSPORT");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SUV01_ARENA");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SUV02_CONQUEROR");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SUV03_SAURUS");
            m_UIBackendAddon.TranslationMgr.GetString("STR_SUV04_BOXER");
        }
    }

}
