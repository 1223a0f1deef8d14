using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Mediadl.Logic.Localization
{
    /// <summary>
    /// The languages the settings page offers: English (the resources' own language) and every
    /// neutral culture with a satellite resource assembly beside the program.
    /// </summary>
    public static class SupportedCultures
    {
        private static readonly Lazy<IReadOnlyList<CultureInfo>> Cultures = new Lazy<IReadOnlyList<CultureInfo>>(Find);

        public static IReadOnlyList<CultureInfo> All => Cultures.Value;

        private static IReadOnlyList<CultureInfo> Find()
        {
            var satellites = Directory.EnumerateDirectories(AppContext.BaseDirectory)
                .Where(folder => Directory.EnumerateFiles(folder, "*.resources.dll").Any())
                .Select(folder => CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                    .FirstOrDefault(culture => culture.Name.Length > 0 && culture.Name.Equals(Path.GetFileName(folder), StringComparison.OrdinalIgnoreCase)))
                .Where(culture => culture != null && culture.TwoLetterISOLanguageName != "en");
            return new[] { CultureInfo.GetCultureInfo("en") }.Concat(satellites).ToArray();
        }
    }
}
