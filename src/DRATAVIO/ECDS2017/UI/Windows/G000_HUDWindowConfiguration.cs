/*
 * Window configuration asset for the HUD window, carrying the challenge whose toast should be
 * offered and flags for the car class warning and garage toasts.
 */
using UnityEngine;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Windows.Database;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using GameLibrary.Gameplay.Rewards;
using TMPro;
using DRATAVIO.ECDS2017.UI.Components;
using GameLibrary.Core.Utils;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using GameLibrary.Core.Addons.Interfaces;

namespace DRATAVIO.ECDS2017.UI.Windows
{
	[CreateAssetMenu(menuName="Studio/ECDS 2017/UI/Window Configuration/G000_HUDWindowConfiguration")]
	public class G000_HUDWindowConfiguration : WindowConfiguration 
	{
		/// <summary>
		/// Hidden from the Inspector, so these are set from code;
		/// G000_HUDWindowViewController.DynamicConfigure shows each toast only when its ShowToasts
		/// is also true.
		/// </summary>
		[HideInInspector]
		public GameLibrary.Gameplay.Challenges.Challenge Challenge2Load;

		[HideInInspector]
		public bool ShowCarClassWarningToast;

		[HideInInspector]
		public bool ShowGo2GarageToast;

		public G000_HUDWindowConfiguration() : base() {}
	}
}
