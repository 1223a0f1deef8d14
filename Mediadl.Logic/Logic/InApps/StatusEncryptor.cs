using System;
using System.Security.Cryptography;
using System.Text;
using Mediadl.Framework;

namespace Mediadl.Logic.InApps
{
    /// <summary>
    /// Encrypts the locally kept licence status, so it can be neither read nor edited by hand.
    /// </summary>
    public interface IStatusEncryptor
    {
        string Encrypt(string value);

        /// <summary>
        /// Not found when the value was not made by Encrypt for this user on this machine, or was
        /// changed since.
        /// </summary>
        TryGetResult<string> TryDecrypt(string value);
    }

    /// <summary>
    /// AES-GCM with a key bound to the machine and the Windows user; the text is Base64 of nonce,
    /// tag and cipher text.
    /// </summary>
    public class StatusEncryptor : IStatusEncryptor
    {
        private const int NonceSize = 12;
        private const int TagSize = 16;

        private static readonly byte[] Key = SHA256.HashData(
            Encoding.UTF8.GetBytes($"Mediadl.StatusEncryptor|{Environment.MachineName}|{Environment.UserName}"));

        public string Encrypt(string value)
        {
            var plainText = Encoding.UTF8.GetBytes(value);
            var data = new byte[NonceSize + TagSize + plainText.Length];
            var nonce = data.AsSpan(0, NonceSize);
            RandomNumberGenerator.Fill(nonce);

            using (var aes = new AesGcm(Key, TagSize))
            {
                aes.Encrypt(nonce, plainText, data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize));
            }

            return System.Convert.ToBase64String(data);
        }

        public TryGetResult<string> TryDecrypt(string value)
        {
            try
            {
                var data = System.Convert.FromBase64String(value);
                if (data.Length < NonceSize + TagSize)
                {
                    return TryGetResult<string>.NotFound();
                }

                var plainText = new byte[data.Length - NonceSize - TagSize];
                using (var aes = new AesGcm(Key, TagSize))
                {
                    aes.Decrypt(data.AsSpan(0, NonceSize), data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize), plainText);
                }

                return TryGetResult<string>.Found(Encoding.UTF8.GetString(plainText));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentNullException)
            {
                return TryGetResult<string>.NotFound();
            }
        }
    }
}
