using System.Text;

namespace Mediadl.Framework
{
    public static class CryptoHelper
    {
        private const string Salt = "Mediadl.Salt.7f3c";

        /// <summary>
        /// XORs every character with the salt; applying it twice gives the original text back.
        /// </summary>
        public static string XorWithSalt(this string value)
        {
            if (value == null)
                return null;

            var result = new StringBuilder(value.Length);
            for (var i = 0; i < value.Length; i++)
                result.Append((char)(value[i] ^ Salt[i % Salt.Length]));
            return result.ToString();
        }
    }
}
