/*
 * Configuration for the pause popup; its flags make DynamicConfigure open the garage or the
 * inventory automatically.
 */
using UnityEngine;
using GameLibrary.Core.UI.Windows.ViewController;

namespace DRATAVIO.ECDS2017.UI.Windows
{
	[CreateAssetMenu(menuName="Studio/ECDS 2017/UI/Window Configuration/G001_PauseWindowConfiguration")]
public class G001_PauseWindowConfiguration : WindowConfiguration 
{
		public bool AutoOpenInventory;
		public bool AutoGo2Garage;
		
	}
}
