/*
 * Shows the current car's picture, class icon and colour. Each time the component is enabled, it
 * reads the tweaks data and the current slot's car data, then fills the images. UpdateUI uses
 * those fields, so it needs OnEnable to have run first. Each image is optional, and a missing one
 * is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Gameplay.Tweaks.Addons;

using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data;
using DRATAVIO.ECDS2017.SaveGame.Data;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
	public class CurrentCarInfo : MonoBehaviour
	{		
		public AvailableCarClasses CarClasses;
		public AvailableCars Cars;
		public AvailableCarColors CarColors;

		public Image CarSprite;
		public Image CarClassIcon;
		public Image CarColorSprite;

		private CarData                     m_currentCarData;
		private ECDS2017TweaksData			m_tweaksData;

		public void OnEnable()
		{
			GameApp gameApp = Singleton<GameApp>.Instance;

			TweaksBackendAddon backend = (TweaksBackendAddon)
				gameApp.GetAddon<IBackendAddon> (TweaksBackendAddon.ADDON_TOKEN);
			m_tweaksData = (ECDS2017TweaksData)backend.Data;

			m_currentCarData = gameApp.UserMgr.GetCurrentUser
				.GetCurrentSlot<ECDS2017Slot> ().CurrentCarData;
	
			// Update screen
			UpdateUI ();
		}

		public void UpdateUI()
		{
			// Getting car info 
			if (CarSprite != null) {
				// The picture is looked up from the car type in Cars.
				CarSprite.sprite = Cars.GetSprite4CarType (m_currentCarData.CarType);
			}

			if (CarClassIcon != null) {
				// The class comes from the tweaks data for this car, and its icon from CarClasses.
				CarClassIcon.sprite = CarClasses.GetSprite4CarClassType(m_tweaksData.GetCarClassFromCarId(m_currentCarData.CarType));
			}

			if (CarColorSprite != null) {
				// The selected colour is looked up in CarColors and applied as a tint on the
				// image, not as a sprite.
				CarColorSprite.color = CarColors.GetCarColor4CarColor(m_currentCarData.SelectedCarColor).Color;
			}
		}
	}
}
