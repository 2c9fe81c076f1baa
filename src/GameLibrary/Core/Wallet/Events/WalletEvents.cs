using System;
using UnityEngine.Events;

namespace GameLibrary.Core.Wallet.Events
{
    /// Raised with the currency and the amount that is missing.
    [Serializable]
    public class ShortOnCurrencyEvent : UnityEvent<string, uint>
    {
    }

    /// Raised with the currency whose amount changed.
    [Serializable]
    public class CurrencyChangeEvent : UnityEvent<string>
    {
    }
}
