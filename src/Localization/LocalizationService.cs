/*
 * Picks the UI culture for the app and applies it to the settings, the translation service and
 * analytics. On first run the starting point is the culture reported by the current UI culture
 * provider; otherwise it is the locale stored in settings. Either way the culture is narrowed to a
 * supported neutral culture, falling back to English. `TrySetSavedCulture` also persists the
 * result, while `TrySetCulture` only switches translation and analytics.
 */
using System;
using System.Globalization;
using Mediadl.Analytics.Amplitude;
using Mediadl.Logic.Localization;
using Mediadl.Settings;

namespace MediaDownloader.Localization
{
    public class LocalizationService : ILocalizationService
    {
        private static readonly CultureInfo DefaultCulture = CultureInfo.GetCultureInfo("en");

        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly ITranslationService _translationService;
        private readonly IAmplitudeTracker _amplitudeTracker;
        private readonly ICurrentUICultureProvider _currentUICultureProvider;

        public LocalizationService(
            IAppSettingsProvider appSettingsProvider,
            ITranslationService translationService,
            IAmplitudeTracker amplitudeTracker,
            ICurrentUICultureProvider currentUICultureProvider)
        {
            _appSettingsProvider = appSettingsProvider;
            _translationService = translationService;
            _amplitudeTracker = amplitudeTracker;
            _currentUICultureProvider = currentUICultureProvider;
        }

        public void TrySetSavedCulture()
        {
            // The first-run flag is read as it stands; nothing here clears it.
            var targetCulture = _appSettingsProvider.AppSettings.Common.IsFirstRun
                ? _currentUICultureProvider.Get()
                : _appSettingsProvider.AppSettings.Common.Locale;

            targetCulture = TryGetSupportedLocale(targetCulture);

            // Kept so the in-memory setting can be put back if saving or applying the culture
            // throws.
            var savedCulture = _appSettingsProvider.AppSettings.Common.Locale;

            try
            {
                _appSettingsProvider.AppSettings.Common.Locale = targetCulture;
                _appSettingsProvider.Save();
                _translationService.SetCulture(targetCulture);
                _amplitudeTracker.UpdateLanguage();
            }
            catch (Exception)
            {
                // Only the in-memory locale is restored, and the exception is swallowed.
                _appSettingsProvider.AppSettings.Common.Locale = savedCulture;
            }
        }

        public void TrySetCulture(
            CultureInfo culture)
        {
            _translationService.SetCulture(TryGetSupportedLocale(culture));
            _amplitudeTracker.UpdateLanguage();
        }

        /// <summary>
        /// Walks the culture's parent chain and returns the first culture that is both neutral and
        /// reported by the translation service. For example, "de-AT" is specific and so skipped;
        /// its parent "de" is returned if supported. Reaching the invariant culture or null returns
        /// English.
        /// </summary>
        private CultureInfo TryGetSupportedLocale(
            CultureInfo culture)
        {
            while (culture != null && !Equals(culture, CultureInfo.InvariantCulture))
            {
                if (_translationService.ContainsCulture(culture) && culture.IsNeutralCulture)
                {
                    return culture;
                }

                culture = culture.Parent;
            }

            return DefaultCulture;
        }
    }
}
