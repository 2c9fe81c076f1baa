/*
 * Describes a purchased mystery box: box id, price text, currency enum name and number of rewards,
 * followed by three numbered keys per reward. AddItem classifies each reward by trying currency,
 * range currency, car blueprint and upgrade point in that order, and the first match fills the
 * type, id and quantity strings. Currency names go through ComputeCurrencyType and
 * ComputeCurrencyId to get short codes.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Rewards.Implementation;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class GachaBoughtAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly RewardItemMisteryBox m_reward;
        private readonly PriceType m_priceType;
        private readonly string            m_priceAmount;
        #endregion
        
        #region Inheritance
        public GachaBoughtAnalyticsAction(RewardItemMisteryBox _reward, PriceType _priceType, string _priceAmount)
        {
            m_reward = _reward;
            m_priceType = _priceType;
            m_priceAmount = _priceAmount;
        }
        #endregion
        
        #region Properties
        protected override string EventName => "gacha_bought";
        #endregion
        
        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            // Rewards are turned into an array once, so the count sent in reward_count matches the
            // items listed below.
            RewardItem[] rewards = m_reward.Rewards.ToArray();
            int rewardsLength = rewards.Length;
            const int CONST_PARAMS = 3;
            const int PARAMS_PER_ITEM = 3;
            Dictionary<string,object> ret = new Dictionary<string, object>(CONST_PARAMS + PARAMS_PER_ITEM* rewardsLength )
            {
                {"box_id", m_reward.AnalyticsId},
                {"box_price", m_priceAmount},
                {"currency_type", System.Enum.GetName(typeof(PriceType), m_priceType)},
                {"reward_count", rewardsLength}
            };
            
            for (int i = 0; i < rewardsLength; ++i)
            {
                // Reward keys are numbered from 1, so the first reward writes reward_id_type_1,
                // reward_id_1 and reward_quantity_1.
                AddItem(i+1, rewards[i], ret);
            }
                
            return ret;
        }
        /// <summary>
        /// The defaults cover rewards of any other type: type "unknown", the runtime class name as
        /// id, and quantity "0". Example: a Hard currency reward of 50 at index 1 gives "hc", "1"
        /// and "50".
        /// </summary>
        private static void AddItem(int _index, RewardItem _item, Dictionary<string,object> _ret)
        {
            string typeStr = "unknown";
            string idStr = _item.GetType().Name;
            string quantityStr = "0";
            
            RewardItemCurrency currency = _item as RewardItemCurrency;
            if (currency != null)
            {
                typeStr = ComputeCurrencyType(currency.CurrencyName);
                idStr = ComputeCurrencyId(currency.CurrencyName);
                quantityStr = currency.Quantity.ToString();
            }
            else
            {
                RewardItemRangeCurrency currencyR = _item as RewardItemRangeCurrency;
                if (currencyR != null)
                {
                    typeStr   = ComputeCurrencyType(currencyR.CurrencyName);
                    idStr     = ComputeCurrencyId(currencyR.CurrencyName);
                    // Range rewards report the base quantity and multiplier bounds as text, so
                    // quantity 10 with multipliers 1 and 3 becomes "10 * [1:3]".
                    quantityStr = string.Format("{0} * [{1}:{2}]", currencyR.Quantity, currencyR.MinMultiplier, currencyR.MaxMultiplier);
                }
                else
                {
                    RewardItemCarBlueprint bp = _item as RewardItemCarBlueprint;
                    if (bp != null)
                    {
                        typeStr = "bp";
                        idStr     = ((int)bp.Type).ToString();
                        // Only blueprints add a fourth key, car_name_N, holding the car's display
                        // name. Their id is the car type's integer value.
                        _ret.Add(string.Format("car_name_{0}", _index), CarInfo.GetDisplayName(bp.Type));
                        quantityStr = bp.Quantity.ToString();
                    }
                    else
                    {
                        RewardItemUpgradePoint up = _item as RewardItemUpgradePoint;
                        if (up != null)
                        {
                            typeStr     = "up";
                            idStr       =  ((int)up.Type).ToString();
                            quantityStr =  up.Quantity.ToString();
                        }
                    }
                }
            }
            _ret.Add(string.Format("reward_id_type_{0}", _index), typeStr);
            _ret.Add(string.Format("reward_id_{0}", _index), idStr);
            _ret.Add(string.Format("reward_quantity_{0}", _index), quantityStr);
        }
        private static string ComputeCurrencyType(string _currencyName)
        {
            // Hard and Soft get short codes. Any other name passes through unchanged, and a null
            // name also reaches the default branch and returns null.
            switch (_currencyName)
            {
                case "Hard":
                    return "hc";
                case "Soft":
                    return "sc";
                default: return _currencyName;
            }
            
        }
        private static string ComputeCurrencyId(string _currencyName)
        {
            // Hard maps to "1", Soft to "0", and every other name, null included, to "-1".
            switch (_currencyName)
            {
                case "Hard":
                    return 1.ToString();
                case "Soft":
                    return 0.ToString();
                default:
                    return (-1).ToString();
            }
        }
        #endregion
    };
}
