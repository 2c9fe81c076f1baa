using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUnlock;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    /// One way to buy the garage's selected car: the price of its requirement type (soft or hard currency, or the
    /// car's blueprints), shown only when the car can be bought so. A tap pays it and buys the car; short of it, the
    /// wallet tells the game manager (store or blueprints popup).
    public class PurchaseCarButton : MonoBehaviour
    {
        public CarUpgradeParameterType RequirementType = CarUpgradeParameterType.SOFT_CURRENCY;
        public TMP_Text PriceLabel;

        public UnityEvent OnCarPurchasedEvent = new UnityEvent();

        private CarType m_carType;
        private Requirement m_requirement;

        public void SetRequisite(CarType _carType, CarUnlockRequirement _requisite)
        {
            m_carType = _carType;
            m_requirement = _requisite.Requirements.FirstOrDefault(_r => _r.RequirementType == RequirementType);

            gameObject.SetActive(m_requirement != null);
            if (m_requirement != null)
            {
                PriceLabel.text = m_requirement.Quantity.ToString("N0");
            }
        }

        public void OnPurchaseClickEventHandler()
        {
            UserData user = GameApp.Instance.UserMgr.GetCurrentUser;
            ECDS2017Wallet wallet = (ECDS2017Wallet)user.Wallet;
            ECDS2017Slot slot = user.GetCurrentSlot<ECDS2017Slot>();
            CarData car = slot.GetCarData(m_carType);
            if (m_requirement == null || !m_requirement.IsFullFilled(wallet, car, true))
            {
                return;
            }

            m_requirement.Consume(wallet, car);
            if (slot.PurchaseCar(m_carType, m_requirement.GetCurrencyName(m_carType), m_requirement.Quantity.ToString(), "0"))
            {
                OnCarPurchasedEvent.Invoke();
            }
        }
    }
}
