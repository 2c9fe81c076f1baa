/*
 * Store window configuration asset whose ShowGoldOnOpen flag makes P900_StoreWindowViewController
 * open on the gold tab instead of cash.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Implementation of <see cref="WindowConfiguration"/>.
    /// </summary>
    [CreateAssetMenu(menuName = "Kestrel/ECDS 2017/UI/" + "Window Configuration/P900_Store")]
    public class P900_StoreWindowConfiguration : WindowConfiguration
    {
        public bool ShowGoldOnOpen;
    }
}
