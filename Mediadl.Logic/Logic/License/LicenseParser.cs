using System.Linq;
using Mediadl.Framework;

namespace Mediadl.Logic.License
{
    public interface ILicenseParser
    {
        /// <summary>
        /// The key in the form the licence server is asked about, or not found when the text
        /// cannot be a key.
        /// </summary>
        TryGetResult<string> TryParse(string licenseKey);
    }

    /// <summary>
    /// Only checks the form of a typed or pasted key; whether it is valid is the licence server's
    /// decision. White space (line breaks and spaces from copying) is dropped; a key is letters,
    /// digits and dashes.
    /// </summary>
    public class LicenseParser : ILicenseParser
    {
        public TryGetResult<string> TryParse(string licenseKey)
        {
            var key = new string((licenseKey ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray());

            return key.Length > 0 && key.All(c => char.IsAsciiLetterOrDigit(c) || c == '-')
                ? TryGetResult<string>.Found(key)
                : TryGetResult<string>.NotFound();
        }
    }
}
