/*
 * Window configuration asset for the customization window, carrying a paint color to preselect
 * when that window is configured.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;
using UnityEngine.Events;


namespace DRATAVIO.ECDS2017.UI.Windows
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/M202_Garage - Customization")]
	public class M202_GarageWindowConfiguration : WindowConfiguration
    {
        /// <summary>
        /// Hidden from the inspector, so only code sets it; it defaults to INVALID.
        /// </summary>
        [HideInInspector]
        public CarColorType SelectedCarColor = CarColorType.INVALID;
    }
}
