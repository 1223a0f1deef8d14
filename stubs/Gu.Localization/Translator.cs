// Stand-in for the Gu.Localization package, which no registry here serves: the translator that
// looks texts up in a resource manager for the chosen culture.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;

namespace Gu.Localization
{
    public static class Translator
    {
        private static CultureInfo _culture;

        /// <summary>
        /// The culture chosen for translations; setting it also makes it the UI culture, so
        /// resource lookups without an explicit culture follow it.
        /// </summary>
        public static CultureInfo Culture
        {
            get => _culture;
            set
            {
                _culture = value;
                if (value == null)
                    return;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                CultureInfo.CurrentUICulture = value;
            }
        }

        public static CultureInfo CurrentCulture => _culture ?? CultureInfo.CurrentUICulture;

        /// <summary>
        /// English is the neutral language of the resources; other cultures count when a satellite
        /// assembly for them lies beside the program.
        /// </summary>
        public static bool ContainsCulture(CultureInfo culture)
        {
            if (culture == null)
                return false;
            if (culture.TwoLetterISOLanguageName == "en")
                return true;
            var folder = Path.Combine(AppContext.BaseDirectory, culture.Name);
            return culture.Name.Length > 0 && Directory.Exists(folder) && Directory.EnumerateFiles(folder, "*.resources.dll").Any();
        }

        public static string Translate(ResourceManager resourceManager, string key)
        {
            return resourceManager.GetString(key, CurrentCulture) ?? key;
        }
    }
}
