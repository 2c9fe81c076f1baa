/*
 * Reports a purchased car customization as a "customization_bought" event. The car, customization
 * id, currency type and price are captured at construction and emitted as parameters on demand.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public class CarCustomizationBoughtAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Private

        private readonly CarType m_carId;
        private readonly string m_customizationId;
        private readonly PriceType m_currency;
        private readonly uint m_price;

        #endregion

        public CarCustomizationBoughtAnalyticsAction(CarType _carId, string _customizationId, PriceType _currency, uint _price)
        {
            m_carId = _carId;
            m_customizationId = _customizationId;
            m_currency = _currency;
            m_price = _price;
        }

        #region Overrides of ECDS2017AnalyticsAction

        protected override string EventName => "customization_bought";

        protected override Dictionary<string, object> ComputeParams()
        {
            var data = new Dictionary<string, object>(6)
                       {
                           { "car_id", ((int)m_carId).ToString() },
                           { "customization_id", m_customizationId },
                           { "currency_type", m_currency.ToString() },
                           { "price", m_price }
                       };
            return data;
        }

        #endregion
    }
}
