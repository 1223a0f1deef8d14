/*
 * Wraps the static Gu.Localization `Translator` behind the app's translation and language
 * interfaces. All state lives in `Translator`, so every instance reads and changes the same global
 * culture.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Gu.Localization;
using Mediadl.Analytics.Providers;
using Mediadl.Logic.Localization;

namespace MediaDownloader.Localization
{
    [ExcludeFromCodeCoverage]
    public class TranslationService : ITranslationService, ILanguageProvider
    {
        public bool ContainsCulture(
            CultureInfo culture)
        {
            return Translator.ContainsCulture(culture);
        }

        public void SetCulture(
            CultureInfo culture)
        {
            Translator.Culture = culture;
        }

        public CultureInfo GetCulture()
        {
            // This reads `CurrentCulture`, a different property from the `Culture` that
            // `SetCulture` assigns, so the two are not guaranteed to match.
            return Translator.CurrentCulture;
        }

        public string Translate(
            string resourceKey)
        {
            // Looks keys up only in the application's own resource set.
            return Translator.Translate(Properties.Resources.ResourceManager, resourceKey);
        }

        public string GetLanguage()
        {
            // The effective culture's language; "en" when there is none.
            return GetCulture()?.TwoLetterISOLanguageName ?? "en";
        }
    }
}
