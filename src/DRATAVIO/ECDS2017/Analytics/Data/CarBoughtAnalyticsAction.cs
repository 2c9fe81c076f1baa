/*
 * Describes a car purchase as a "car_bought" analytics event. The car, currency, amount and
 * discount are stored at construction and turned into string parameters when the base class asks
 * for them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public class CarBoughtAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Private

        private readonly CarType m_carId;
        private readonly string m_currency;
        private readonly string m_amount;
        private readonly string m_discount;

        #endregion

        public CarBoughtAnalyticsAction(CarType _carId, string _currency, string _amount, string _discount)
        {
            m_carId = _carId;
            // Any currency name starting with "BluePrint" is reported as "Blueprint", and other
            // names pass through unchanged. A null currency throws here.
            m_currency = _currency.StartsWith("BluePrint") ? "Blueprint" : _currency;
            m_amount = _amount;
            m_discount = _discount;
        }

        #region Overrides of AnalyticsAction

        protected override string EventName => "car_bought";

        protected override Dictionary<string, object> ComputeParams()
        {
            var data = new Dictionary<string, object>(6)
                       {
                           { "car_id", ((int)m_carId).ToString() },
                           { "car_name", m_carId.ToString() },
                           { "class", ((int)GetECDS2017TweaksData().GetCarClassFromCarId(m_carId)).ToString()},
                           { "currency", m_currency },
                           { "quantity", m_amount },
                           { "discount", m_discount}
                       };
            return data;
        }

        #endregion
    }
}
