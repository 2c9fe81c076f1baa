/*
 * Adds a HideLoading flag to the shared window configuration, as an asset created from the
 * editor's Create menu under the given path.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Implementation of <see cref="WindowConfiguration"/>.
    /// </summary>
    [CreateAssetMenu(menuName = "Kestrel/ECDS 2017/UI/" + "Window Configuration/Global")]
    public class ECDS2017WindowConfiguration : WindowConfiguration
    {
        public bool HideLoading;
    }
}
