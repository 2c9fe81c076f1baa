/*
 * Configuration for the car showcase window: the car and color to show and whether the camera is
 * free, all set from code by the garage windows. The window and configuration to return to on exit
 * are set in the inspector.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.UI.Windows
{
	[CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/M250_Garage - Car Showcase")]
	public class M250_GarageWindowConfiguration : WindowConfiguration
	{
        [HideInInspector] public CarType      SelectedCar;
        [HideInInspector] public CarColorType SelectedCarColor;
        /// <summary>
        /// Free camera is on unless code turns it off.
        /// </summary>
        [HideInInspector] public bool         FreeCamera = true;

        public WindowId                WindowToExit;
        public WindowConfiguration     WindowToExitConfiguration;
	}
}
