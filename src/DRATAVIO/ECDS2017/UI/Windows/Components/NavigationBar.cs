using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Core.UI.Windows.Database;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    /// The bar a window instantiates on itself, with the back input the window takes.
    public class NavigationBar : MonoBehaviour
    {
        public GUIInputBack InputBack;

        public WindowId WindowId { get; private set; }

        public void Initialize(WindowId _windowId)
        {
            WindowId = _windowId;
        }
    }
}
