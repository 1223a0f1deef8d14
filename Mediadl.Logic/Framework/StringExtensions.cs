using System;
using System.Net;

namespace Mediadl.Framework
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>
        /// Case-insensitive equality; a null receiver equals only null.
        /// </summary>
        public static bool IsEqualsIgnoreCase(this string value, string other) =>
            string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// True when the text holds anything but white space.
        /// </summary>
        public static bool IsSignificant(this string value) => !string.IsNullOrWhiteSpace(value);

        public static string HtmlDecode(this string value) => WebUtility.HtmlDecode(value);

        public static string UrlEncode(this string value) => value == null ? null : Uri.EscapeDataString(value);
    }
}
