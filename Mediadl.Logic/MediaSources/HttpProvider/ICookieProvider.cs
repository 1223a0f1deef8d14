using System.Net;

namespace Mediadl.MediaSources.HttpProvider
{
    /// <summary>
    /// The cookies the user imported (a cookies.txt file in Netscape format), sent with downloads.
    /// </summary>
    public interface ICookieProvider
    {
        /// <summary>
        /// Adds the cookies of a cookies.txt text, replacing ones of the same name, domain and path.
        /// Throws FormatException when the text holds no cookie.
        /// </summary>
        void AddCookies(string fileContents);

        /// <summary>
        /// A copy of the stored cookies.
        /// </summary>
        CookieCollection GetCookieCollection();

        void ClearCookies();

        /// <summary>
        /// True when a cookie is stored for the domain or one of its sub-domains.
        /// </summary>
        bool IsContainCookiesWithDomain(string domain);
    }
}
