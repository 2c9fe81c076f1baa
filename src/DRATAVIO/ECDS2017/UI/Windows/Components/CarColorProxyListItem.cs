/*
 * Row view for one paint color. SetDataImpl tints the swatch, then toggles the owned, active and
 * stock markers from the current user's car data and starts the row unselected. OnSelect mirrors
 * the selection onto SelectedGizmo, and filtering matches the color's name regardless of case.
 */
using GameLibrary.Core.UI.Windows.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;

using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.Common;

using UnityEngine;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    [SelectionBase]
    public class CarColorProxyListItem: ProxyListItem<CarColor>
    {
        #region Inspector Data

        [Header("Data")]
        public AvailableCars    AvailableCars;
            
        [Header("GameObjects")]
        public Image            CarColorImage;
        public GameObject       SelectedGizmo;
        public GameObject       OwnedGizmo;
        public GameObject       ActiveGizmo;
        public GameObject       StockGizmo;

        #endregion Inspector Data

        #region // Protected methods

		protected override void DoTranslateImpl()
		{
        }

		protected override void SetDataImpl()
		{
            GameApp app                 = GameApp.Instance;
           
            CarColorImage.color         = Item.Color;

            ECDS2017Slot userData       = app.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();
            CarData currentCarData      = userData.CurrentCarData;

            // Marked as owned when the current car can no longer purchase this color.
            OwnedGizmo.SetActive(!currentCarData.CanPurchaseColor(Item.Id));
            ActiveGizmo.SetActive(currentCarData.SelectedCarColor == Item.Id);

            // The stock marker compares this color with the stock color of the car type currently
            // in use, looked up in AvailableCars.
            CarInfo currentCarInfo      = AvailableCars.GetCarInfo4CarType(currentCarData.CarType);

            StockGizmo.SetActive(currentCarInfo.StockColor == Item.Id);

            // Every refresh clears the selected marker; the list re-selects a row separately.
            OnSelect(false);
        }

        protected override void OnSelect(bool _select)
        {
            base.OnSelect(_select);

            SelectedGizmo.SetActive(_select);  
        }

        protected override bool WillBeFiltered(string _text)
        {
            // Case-insensitive substring test: for example, the text "RED" matches a color named
            // "Dark Red".
            return (Item.name.ToLower().Contains(_text.ToLower()));
        }
        #endregion
    }
}
