/*
 * Declares looking up translated text by resource key, under a culture that can be checked, set
 * and read.
 */
using System.Globalization;
using Mediadl.Analytics.Providers;

namespace Mediadl.Logic.Localization
{
    public interface ITranslationService : ILanguageProvider
    {
        bool ContainsCulture(CultureInfo culture);

        void SetCulture(CultureInfo culture);

        CultureInfo GetCulture();

        string Translate(string resourceKey);
    }
}
