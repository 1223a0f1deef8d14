using System.Globalization;

namespace Mediadl.Logic.Localization
{
    public interface ILocalizationService
    {
        /// <summary>
        /// Switches to the saved culture (the system one on first run) and saves it.
        /// </summary>
        void TrySetSavedCulture();

        /// <summary>
        /// Switches the translations to the culture (or its nearest translated parent), not saved.
        /// </summary>
        void TrySetCulture(CultureInfo culture);
    }
}
