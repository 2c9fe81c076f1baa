/*
 * Keeps each currency as a crypted amount plus an in-memory maximum. Every change goes through
 * EarnOfCurrency or SpendOfCurrency, which raise the change event after updating the amount. Hard
 * and Soft are ensured at init with amount 0 and a cap of uint.MaxValue; other currencies come
 * from AddNewCurrencyTypeWithInitialAmount. Only m_currencies carries a Child attribute, while
 * m_maxAmounts is filled by AddNewCurrencyTypeWithInitialAmount alone.
 */
using System;
using System.Collections.Generic;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Wallet.Events;

namespace GameLibrary.Core.SaveGame.Data
{
    /// The user's currencies, each with its amount (kept crypted) and its maximum.
    [DataClass("User Wallet")]
    public abstract class UserWallet : DataContainer
    {
        public const string HARD_CURRENCY_TOKEN = "Hard";
        public const string SOFT_CURRENCY_TOKEN = "Soft";

        public ShortOnCurrencyEvent OnShortOnCurrencyEvent = new ShortOnCurrencyEvent();
        public CurrencyChangeEvent OnCurrencyChangeEvent = new CurrencyChangeEvent();

        [Child("Currencies")]
        private readonly Dictionary<string, CryptedData<uint>> m_currencies;

        private readonly Dictionary<string, uint> m_maxAmounts = new Dictionary<string, uint>();

        protected override void DefaultPostInitWithPropertiesCustom()
        {
            base.DefaultPostInitWithPropertiesCustom();
            AddNewCurrencyTypeWithInitialAmount(HARD_CURRENCY_TOKEN, 0, uint.MaxValue);
            AddNewCurrencyTypeWithInitialAmount(SOFT_CURRENCY_TOKEN, 0, uint.MaxValue);
        }

        /// <summary>
        /// Ignores a currency that already exists, keeping its amount and maximum. The initial
        /// amount is clamped to the maximum: an initial 500 with a max of 100 stores 100.
        /// </summary>
        public void AddNewCurrencyTypeWithInitialAmount(string _currency, uint _initialAmount, uint _maxAmount)
        {
            if (!HasCurrencyType(_currency))
            {
                m_currencies[_currency] = new CryptedData<uint>(Math.Min(_initialAmount, _maxAmount));
                m_maxAmounts[_currency] = _maxAmount;
            }
        }

        public bool HasCurrencyType(string _currency)
        {
            return m_currencies.ContainsKey(_currency);
        }

        public uint GetQuantityOfCurrency(string _currency)
        {
            CryptedData<uint> amount;
            return m_currencies.TryGetValue(_currency, out amount) ? amount.StoredValue : 0u;
        }

        /// True when the user has the amount; otherwise, if asked, raises the short-of-currency event with the missing amount.
        public bool HasOfCurrencyAtLeast(string _currency, uint _amount, bool _notifyIfShort = true)
        {
            // A missing currency reads as 0, so the short event reports the full _amount.
            // Otherwise current is below _amount, so the reported difference cannot underflow.
            uint current = GetQuantityOfCurrency(_currency);
            if (HasCurrencyType(_currency) && current >= _amount)
            {
                return true;
            }
            if (_notifyIfShort)
            {
                OnShortOnCurrencyEvent.Invoke(_currency, _amount - current);
            }
            return false;
        }

        public bool EarnOfCurrency(string _currency, uint _amount)
        {
            if (!HasCurrencyType(_currency))
            {
                return false;
            }
            // With no recorded maximum, the cap is uint.MaxValue. Summing in ulong avoids
            // wraparound: 4294967000 + 1000 is capped at 4294967295 instead of wrapping to 704.
            uint max;
            if (!m_maxAmounts.TryGetValue(_currency, out max))
            {
                max = uint.MaxValue;
            }
            m_currencies[_currency].StoredValue = (uint)Math.Min((ulong)GetQuantityOfCurrency(_currency) + _amount, max);
            OnCurrencyChangeEvent.Invoke(_currency);
            return true;
        }

        public bool SpendOfCurrency(string _currency, uint _amount)
        {
            // Uses the notifying default, so a failed spend also raises the short event. Passing
            // the check guarantees the subtraction below stays non-negative.
            if (!HasOfCurrencyAtLeast(_currency, _amount))
            {
                return false;
            }
            m_currencies[_currency].StoredValue = GetQuantityOfCurrency(_currency) - _amount;
            OnCurrencyChangeEvent.Invoke(_currency);
            return true;
        }
    }
}
