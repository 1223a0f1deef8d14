/*
 * Holds cookies imported from Netscape-format text, keeps them in a file and caches them in
 * memory. The cache is loaded from the file on first use. Adding merges by name, path and domain,
 * with the new cookie winning, and rewrites the whole file before replacing the cache. Every
 * public member works under the same lock, so reads, merges, file writes and clearing do not
 * interleave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Mediadl.Common;

namespace Mediadl.MediaSources.HttpProvider
{
    /// <summary>
    /// Keeps the cookies in a cookies.txt file (Netscape format) in the user's local app data.
    /// </summary>
    public class CookieProvider : ICookieProvider
    {
        /// <summary>
        /// Lines starting with this are cookie lines, not comments. Parse strips the prefix and
        /// marks the cookie HttpOnly, and Save writes it back.
        /// </summary>
        private const string HttpOnlyPrefix = "#HttpOnly_";
        private readonly object _lock = new object();
        private readonly string _filePath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ConfigurationTokens.ApplicationName, "cookies.txt");
        /// <summary>
        /// Null until first use. After that it is the cached list, replaced as a whole on add and
        /// clear rather than changed in place.
        /// </summary>
        private List<Cookie> _cookies;

        public void AddCookies(string fileContents)
        {
            var added = Parse(fileContents);
            // Text with no usable cookie lines is rejected before the lock is taken, so an empty
            // or malformed import leaves the stored cookies untouched.
            if (added.Count == 0)
                throw new FormatException("The file holds no cookies in the Netscape cookies.txt format.");

            lock (_lock)
            {
                // Example: stored a=1 and b=2 for .x.com with path /. Adding a=3 for .X.COM with
                // path / gives b=2 then a=3, because domains compare without case while name and
                // path must match exactly. Duplicates within the added text are all kept.
                var cookies = Cookies.Where(c => !added.Any(a => IsSame(a, c))).Concat(added).ToList();
                // The file is written before the cache is replaced, so a failed write leaves the
                // cache as it was.
                Save(cookies);
                _cookies = cookies;
            }
        }

        public CookieCollection GetCookieCollection()
        {
            lock (_lock)
            {
                var collection = new CookieCollection();
                // A fresh collection on each call, so adding to or removing from it does not
                // change the cached list.
                Cookies.ForEach(collection.Add);
                return collection;
            }
        }

        public void ClearCookies()
        {
            lock (_lock)
            {
                // The cache becomes an empty list rather than null, so later reads do not go back
                // to the file.
                File.Delete(_filePath);
                _cookies = new List<Cookie>();
            }
        }

        public bool IsContainCookiesWithDomain(string domain)
        {
            lock (_lock)
            {
                return Cookies.Any(c =>
                {
                    // The leading dot is dropped, and then a match is the domain itself or any
                    // subdomain. Example: for youtube.com, .youtube.com and m.youtube.com match,
                    // but notyoutube.com does not.
                    var cookieDomain = c.Domain.TrimStart('.');
                    return cookieDomain.Equals(domain, StringComparison.OrdinalIgnoreCase) ||
                           cookieDomain.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
                });
            }
        }

        /// <summary>
        /// Reads and parses the file on first access, or starts empty if there is no file. Every
        /// caller holds _lock, which covers this fill.
        /// </summary>
        private List<Cookie> Cookies => _cookies ?? (_cookies = File.Exists(_filePath) ? Parse(File.ReadAllText(_filePath)) : new List<Cookie>());

        private static bool IsSame(Cookie a, Cookie b) =>
            a.Name == b.Name && a.Path == b.Path && a.Domain.Equals(b.Domain, StringComparison.OrdinalIgnoreCase);

        // domain, include-subdomains flag, path, secure, expiry (unix seconds, 0 = session), name, value
        private static List<Cookie> Parse(string text)
        {
            var cookies = new List<Cookie>();
            // Splitting on \n and trimming \r reads both line-ending styles; null text parses as
            // no cookies.
            foreach (var rawLine in (text ?? "").Split('\n'))
            {
                var line = rawLine.TrimEnd('\r');
                // The HttpOnly prefix is stripped before the # test, so those lines are read as
                // cookies while other # lines are skipped.
                var httpOnly = line.StartsWith(HttpOnlyPrefix, StringComparison.Ordinal);
                if (httpOnly)
                    line = line.Substring(HttpOnlyPrefix.Length);
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    continue;

                var fields = line.Split('\t');
                // Lines with fewer than seven tab-separated fields or a non-numeric expiry are
                // skipped; extra fields are ignored.
                if (fields.Length < 7 || !long.TryParse(fields[4], out var expires))
                    continue;

                try
                {
                    // Cookie takes name, value, path and domain, so fields 5, 6, 2 and 0 are used.
                    // The include-subdomains flag in field 1 is not read; Save derives it from a
                    // leading dot on the domain.
                    var cookie = new Cookie(fields[5], fields[6], fields[2], fields[0])
                    {
                        Secure = fields[3].Equals("TRUE", StringComparison.OrdinalIgnoreCase),
                        HttpOnly = httpOnly
                    };
                    // An expiry of 0 or less leaves Expires unset, so the cookie is a session
                    // cookie. A value outside FromUnixTimeSeconds' range throws
                    // ArgumentOutOfRangeException, which the CookieException catch does not take.
                    if (expires > 0)
                        cookie.Expires = DateTimeOffset.FromUnixTimeSeconds(expires).UtcDateTime;
                    cookies.Add(cookie);
                }
                catch (CookieException)
                {
                    // a line with a name or value that a cookie cannot hold is skipped
                }
            }

            return cookies;
        }

        private void Save(IEnumerable<Cookie> cookies)
        {
            // Creates the folder under local app data if it is missing, before the first write.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            // Writes a header line, then one line per cookie with its fields in the order Parse
            // reads them. An unset Expires is written as 0, so it reads back as a session cookie.
            File.WriteAllLines(_filePath, new[] { "# Netscape HTTP Cookie File" }.Concat(cookies.Select(c =>
                string.Join("\t",
                    (c.HttpOnly ? HttpOnlyPrefix : "") + c.Domain,
                    c.Domain.StartsWith(".", StringComparison.Ordinal) ? "TRUE" : "FALSE",
                    c.Path,
                    c.Secure ? "TRUE" : "FALSE",
                    c.Expires == DateTime.MinValue ? "0" : new DateTimeOffset(c.Expires.ToUniversalTime()).ToUnixTimeSeconds().ToString(),
                    c.Name,
                    c.Value))));
        }
    }
}
