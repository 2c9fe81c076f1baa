/*
 * Base for popup windows that add a navigation bar at runtime, with the same lifecycle as the
 * navigation window base: the bar is created and initialized from the prefab on initialize and
 * destroyed on terminate.
 */
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Implementation of <see cref="PopupWindowViewController"/>.
    /// </summary>
    public abstract class ECDS2017PopupWindowViewController : PopupWindowViewController
    {
        [Header("Navigation")]
        public GameObject NavigationBarPrefab;

        public WindowId WindowId;

        #region Private

        protected NavigationBar NavigationBar { get; private set; }

        #endregion

        #region Overrides of WindowViewController

        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            GameObject go = Instantiate(NavigationBarPrefab);
            go.transform.SetParent(transform, false);
            NavigationBar = go.GetComponent<NavigationBar>();
            NavigationBar.Initialize(WindowId);

            // An InputBack assigned in the inspector takes priority, and the bar's back input is
            // only a fallback.
            if (InputBack == null)
            {
                InputBack = NavigationBar.InputBack;
            }
        }

        protected internal override void OnTerminate()
        {
            // Unity defers Destroy to the end of the frame, but the property is cleared at once.
            Destroy(NavigationBar.gameObject);
            NavigationBar = null;

            base.OnTerminate();
        }

        #endregion
    }
}
