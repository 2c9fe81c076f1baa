/*
 * Builds a "car_upgraded" analytics event from a car, an upgrade type and level, and the tweak
 * data for that level. The constructor scans the level's requirements and copies the
 * upgrade-point, soft-currency and blueprint costs into fields that start at sentinel values.
 * ComputeParams always sends the car, class, parameter and level. It then adds each cost group
 * only when its field has left its sentinel with a positive quantity.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
using DRATAVIO.ECDS2017.SaveGame.Data;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public class CarUpgradeAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Private

        private readonly CarData m_carData;
        private readonly string m_upgradeType;
        private readonly int m_upgradeLevel;
        /// <summary>
        /// A value of -1 or "none" marks a cost that the requirements did not set, and
        /// ComputeParams uses it to leave the matching keys out.
        /// </summary>
        private readonly int m_scPrice = -1;
        private readonly string m_upgradePointType = "none";
        private readonly int m_upgradePointQuantity = -1;
        private readonly string m_blueprintName = "none";
        private readonly int m_blueprintQuantity = -1;

        #endregion

        public CarUpgradeAnalyticsAction(CarData _carData, UpgradeType _upgradeType, int _upgradeLevel, Gameplay.Tweaks.Data.CarUpgrade.UpgradeLevel _upgradeData)
        {
            m_carData = _carData;
            // Sent as the enum member name in lower case.
            m_upgradeType = _upgradeType.ToString().ToLower();
            m_upgradeLevel = _upgradeLevel;

            // If two requirements fill the same field, the later one wins, so an upgrade-point
            // requirement of another kind replaces the earlier type and quantity. Requirement
            // kinds not listed are ignored.
            foreach (Gameplay.Tweaks.Data.CarUpgrade.Requirement requirement in _upgradeData.Requirements)
            {
                switch (requirement.RequirementType)
                {
                    case CarUpgradeParameterType.NEEDED_BRAKE_LEVEL_AT:
                        m_upgradePointType = "brake";
                        m_upgradePointQuantity = requirement.Quantity;
                        break;
                    case CarUpgradeParameterType.NEEDED_CONTROL_LEVEL_AT:
                        m_upgradePointType = "control";
                        m_upgradePointQuantity = requirement.Quantity;
                        break;
                    case CarUpgradeParameterType.NEEDED_POWER_LEVEL_AT:
                        m_upgradePointType = "power";
                        m_upgradePointQuantity = requirement.Quantity;
                        break;
                    case CarUpgradeParameterType.SOFT_CURRENCY:
                        m_scPrice = requirement.Quantity;
                        break;
                    case CarUpgradeParameterType.BLUEPRINT:
                        // The blueprint id is resolved from the car type, not from the requirement
                        // itself.
                        m_blueprintName = ECDS2017Wallet.GetBlueprintCurrencyName(_carData.CarType);
                        m_blueprintQuantity = requirement.Quantity;
                        break;
                    default:
                        break;
                }
            }
        }

        #region Overrides of ECDS2017AnalyticsAction

        protected override string EventName => "car_upgraded";

        protected override Dictionary<string, object> ComputeParams()
        {
            var data = new Dictionary<string, object>(9)
                       {
                           { "car_id", ((int)m_carData.CarType).ToString() },
                           { "class", ((int)GetECDS2017TweaksData().GetCarClassFromCarId(m_carData.CarType)).ToString() },
                           { "upgrade_parameter", m_upgradeType },
                           { "upgrade_level", m_upgradeLevel }
                       };

            // Example: requirements SOFT_CURRENCY 500 and NEEDED_POWER_LEVEL_AT 3 give sc_price
            // 500, upgrade_point_type "power" and upgrade_point_quantity 3, with no blueprint
            // keys. A quantity of 0 also leaves its keys out.
            if (m_upgradePointType != "none" && m_upgradePointQuantity > 0)
            {
                data.Add("upgrade_point_type", m_upgradePointType);
                data.Add("upgrade_point_quantity", m_upgradePointQuantity);
            }
            if (m_scPrice > 0)
            {
                data.Add("sc_price", m_scPrice);
            }
            if (m_blueprintName != "none" && m_blueprintQuantity > 0)
            {
                data.Add("blueprint_id", m_blueprintName);
                data.Add("blueprints_quantity", m_blueprintQuantity);
            }
            return data;
        }

        #endregion
    }
}
