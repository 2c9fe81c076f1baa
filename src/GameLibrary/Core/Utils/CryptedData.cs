/*
 * Stores a value XORed with a random per-instance key. Strings are XORed char by char with the
 * key's low 15 bits. Other types are first turned into a 64-bit pattern: raw IEEE bits for double
 * and float, a conversion to long otherwise. The getter reverses each case, so the setter and
 * getter must take the same branch for a given T.
 */
using System;
using System.Globalization;

namespace GameLibrary.Core.Utils
{
    /// A value kept obfuscated in memory (XOR with a per-instance key), so that memory scanners do not find it.
    [Serializable]
    public sealed class CryptedData<T>
    {
        /// <summary>
        /// Next(1, int.MaxValue) gives a key from 1 to int.MaxValue - 1, so it is never zero and
        /// fits in 31 bits; each instance draws its own.
        /// </summary>
        private readonly long m_key = new Random().Next(1, int.MaxValue);
        private long m_crypted;
        private string m_cryptedString;

        public CryptedData() : this(default(T))
        {
        }

        public CryptedData(T _value)
        {
            StoredValue = _value;
        }

        public T StoredValue
        {
            get
            {
                if (typeof(T) == typeof(string))
                {
                    return (T)(object)Xor(m_cryptedString);
                }
                long bits = m_crypted ^ m_key;
                object value = typeof(T) == typeof(double) ? BitConverter.Int64BitsToDouble(bits)
                    : typeof(T) == typeof(float) ? BitConverter.Int32BitsToSingle((int)bits)
                    : typeof(T).IsEnum ? Enum.ToObject(typeof(T), bits)
                    : Convert.ChangeType(bits, typeof(T), CultureInfo.InvariantCulture);
                return (T)value;
            }
            set
            {
                if (typeof(T) == typeof(string))
                {
                    m_cryptedString = Xor((string)(object)value);
                    return;
                }
                object v = value;
                long bits = v is double d ? BitConverter.DoubleToInt64Bits(d)
                    : v is float f ? BitConverter.SingleToInt32Bits(f)
                    : v is ulong u ? (long)u
                    : Convert.ToInt64(v, CultureInfo.InvariantCulture);
                m_crypted = bits ^ m_key;
            }
        }

        public string StringValue
        {
            get { return Convert.ToString(StoredValue, CultureInfo.InvariantCulture); }
        }

        private string Xor(string _text)
        {
            if (_text == null)
            {
                return null;
            }
            char[] chars = _text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // Only the key's low 15 bits are used, so the result stays a valid char. XOR is
                // its own inverse, so the same method both stores and reads the string.
                chars[i] = (char)(chars[i] ^ (char)(m_key & 0x7FFF));
            }
            return new string(chars);
        }

        public override string ToString()
        {
            return StringValue;
        }
    }
}
