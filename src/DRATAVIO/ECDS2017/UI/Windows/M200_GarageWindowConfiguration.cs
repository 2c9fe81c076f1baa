/*
 * Asset configuration for the garage window; SelectedCar is hidden from the Inspector, so it is
 * not edited there.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    [CreateAssetMenu( menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/M200_Garage" )]
    public class M200_GarageWindowConfiguration : WindowConfiguration
    {
        [HideInInspector]
        public CarType SelectedCar;
    }
}
