/*
 * Encrypts and decrypts a link's data with the SymmetricAlgorithm T. Each CreateAlgorithm call
 * builds T through its static parameterless Create method and derives the key from Password with
 * PBKDF2. PrepareToSave must run before a save's GetStreamImpl, because the encryptor uses the IV
 * that it stores, and that IV is written in front of the ciphertext. Loading reads the IV back
 * from the first BlockSize/8 bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Core.Data.Serialization.Chain
{
    /// A link that encrypts with the symmetric algorithm T: the key comes from the link's password, a new IV is made
    /// for each save and written in clear before the encrypted data.
    public abstract class SymmetricAlgorithmSerializationLink<T> : StreamBasedSerializationLink where T : SymmetricAlgorithm
    {
        [Data("Password", 0u, "GameLibrary")]
        public string Password;

        private byte[] m_iv;

        public override bool UseInBase64Enconde { get { return false; } }
        public override bool UseInCompression { get { return false; } }
        public override bool UseInCryptography { get { return true; } }

        public override void PrepareToSave()
        {
            using (T algorithm = CreateAlgorithm())
            {
                algorithm.GenerateIV();
                m_iv = algorithm.IV;
            }
        }

        private T CreateAlgorithm()
        {
            T algorithm = (T)typeof(T).GetMethod("Create", Type.EmptyTypes).Invoke(null, null);
            byte[] salt = Encoding.UTF8.GetBytes(typeof(T).Name + "Salt");
            // PBKDF2 with SHA-256 and 1000 iterations, producing KeySize/8 bytes. For example, a
            // KeySize of 256 gives a 32-byte key.
            algorithm.Key = Rfc2898DeriveBytes.Pbkdf2(Password, salt, 1000, HashAlgorithmName.SHA256, algorithm.KeySize / 8);
            return algorithm;
        }

        protected override Stream GetStreamImpl(MemoryStream _stream, bool _toSerialize)
        {
            using T algorithm = CreateAlgorithm();
            if (_toSerialize)
            {
                algorithm.IV = m_iv;
                _stream.Write(m_iv, 0, m_iv.Length);
                return new CryptoStream(_stream, algorithm.CreateEncryptor(), CryptoStreamMode.Write);
            }
            // The IV is one block long, for example 16 bytes for a 128-bit block. ReadExactly
            // throws EndOfStreamException when the data is shorter.
            byte[] iv = new byte[algorithm.BlockSize / 8];
            _stream.ReadExactly(iv, 0, iv.Length);
            algorithm.IV = iv;
            return new CryptoStream(_stream, algorithm.CreateDecryptor(), CryptoStreamMode.Read);
        }
    }
}
