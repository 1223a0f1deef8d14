/*
 * Checks settings persistence and defaults, a failing save, the download folder write check and
 * the autorun registry entry. It also checks the start-up culture choice, switching the
 * translator's culture, and the trial offer counter. Registry code runs against FakeRegistry, a
 * dictionary keyed by key path and value name. Each settings file sits in its own new temp folder,
 * so no test reads another's. FakeTranslation plays both the translation service and the analytics
 * tracker that LocalizationService takes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Mediadl.Analytics.Amplitude;
using Mediadl.Common;
using Mediadl.Framework;
using Mediadl.Logic.Localization;
using Mediadl.OperatingSystem.IO;
using Mediadl.OperatingSystem.Registry;
using Mediadl.Settings;
using Mediadl.Settings.Enums;
using Mediadl.Settings.Exceptions;
using MediaDownloader.Controls.Subscribe;
using MediaDownloader.Localization;
using Xunit;

namespace MediaDownloader.Tests
{
    public class SettingsTests
    {
        private static string NewSettingsPath() => Path.Combine(TestFolder.Create(), "settings.json");

        [Fact]
        public void SavedSettingsAreReadBack()
        {
            var path = NewSettingsPath();
            var provider = new AppSettingsProvider(path);
            var saved = 0;
            // Counts the saved events, which must fire exactly once per Save.
            provider.AppSettingsSaved += (s, e) => saved++;
            provider.AppSettings.Common.Locale = CultureInfo.GetCultureInfo("de");

            provider.Save();

            Assert.Equal(1, saved);
            var read = new AppSettingsProvider(path).AppSettings;
            // Any settings file read back is no longer a first run.
            Assert.False(read.Common.IsFirstRun);
            Assert.Equal("de", read.Common.Locale.Name);
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData("not json {", false)]
        [InlineData("{ \"Common\": null, \"Player\": { \"Volume\": null }, \"Download\": {} }", false)]
        public void MissingOrBrokenFileGivesDefaults(string content, bool isFirstRun)
        {
            var path = NewSettingsPath();
            if (content != null)
                File.WriteAllText(path, content);

            var settings = new AppSettingsProvider(path).AppSettings;

            Assert.Equal(isFirstRun, settings.Common.IsFirstRun);
            Assert.Null(settings.Common.Locale);
            Assert.True(settings.Common.IsShowPopups);
            Assert.False(settings.Common.IsWindowsStartup);
            Assert.True(settings.Common.MinimizeToTrayOnClose);
            Assert.Equal(UpdateModeEnum.Auto, settings.Common.UpdateMode);
            Assert.Equal(ConfigurationTokens.DefaultServiceBaseAddress, settings.Common.ServiceBaseAddress);
            // Volume falls back to 0.5 even when the file sets it to null.
            Assert.Equal(0.5, settings.Player.Volume);
            Assert.True(settings.Player.IsPlayNext);
            Assert.True(settings.Download.IsHDQuality);
            Assert.Equal(ConfigurationTokens.MaxDownloadsNoLicenseInitialValue, settings.Download.MaxDownloads);
            Assert.False(string.IsNullOrWhiteSpace(settings.Download.DownloadPath));
        }

        [Fact]
        public void FailedSaveThrowsSaveSettingsException()
        {
            // A plain file named "file" stands where the settings folder would be, so the write
            // below must fail.
            var blocker = Path.Combine(TestFolder.Create(), "file");
            File.WriteAllText(blocker, "");
            var provider = new AppSettingsProvider(Path.Combine(blocker, "settings.json"));
            var saved = false;
            provider.AppSettingsSaved += (s, e) => saved = true;

            // The failure surfaces as SaveSettingsException wrapping the IOException, and the
            // saved event is not raised.
            var exception = Assert.Throws<SaveSettingsException>(() => provider.Save());

            Assert.IsAssignableFrom<IOException>(exception.InnerException);
            Assert.False(saved);
        }

        [Theory]
        [InlineData("new/sub", true)]
        [InlineData("file/sub", false)]
        [InlineData("", false)]
        public void DownloadFolderWriteCheck(string relative, bool expected)
        {
            var root = TestFolder.Create();
            File.WriteAllText(Path.Combine(root, "file"), "");
            var path = relative.Length == 0 ? "" : Path.Combine(root, relative);

            Assert.Equal(expected, new DirectoryProvider().HasWritePermissionOnDir(path));
            if (expected)
                Assert.Empty(Directory.GetFiles(path));
        }

        [Fact]
        public void AutoRunEntryCarriesTheTrayArgument()
        {
            var registry = new FakeRegistry();
            var autoRun = new AutoRunProvider(registry);
            const string runKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run";

            // The Run value is the quoted path, a space, then AutoRunArgument. The quotes keep a
            // path with spaces whole.
            autoRun.Enable(@"C:\Program Files\Media Downloader\MediaDownloader.exe");

            Assert.Equal(@"""C:\Program Files\Media Downloader\MediaDownloader.exe"" " + ConfigurationTokens.AutoRunArgument,
                registry.TryGetValue(runKey, ConfigurationTokens.ApplicationName).Value);
            autoRun.Disable();
            // Disable removes the value rather than emptying it.
            Assert.False(registry.TryGetValue(runKey, ConfigurationTokens.ApplicationName).IsFound);
        }

        [Theory]
        [InlineData(true, null, "de-AT", "de")]
        [InlineData(true, null, "fr-FR", "en")]
        [InlineData(false, "de", "fr-FR", "de")]
        [InlineData(false, null, "de-AT", "en")]
        public void SavedOrSystemCultureIsSetAtStart(bool isFirstRun, string saved, string system, string expected)
        {
            var path = NewSettingsPath();
            if (!isFirstRun)
            {
                var first = new AppSettingsProvider(path);
                first.AppSettings.Common.Locale = saved == null ? null : CultureInfo.GetCultureInfo(saved);
                first.Save();
            }

            var translation = new FakeTranslation("en", "de");
            var service = new LocalizationService(new AppSettingsProvider(path), translation, translation, new CurrentUICultureProvider());
            var uiCulture = CultureInfo.CurrentUICulture;
            // CurrentUICulture is restored in finally, pass or fail, so later tests see the
            // culture they started with.
            try
            {
                CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(system);
                service.TrySetSavedCulture();
            }
            finally
            {
                CultureInfo.CurrentUICulture = uiCulture;
            }

            Assert.Equal(expected, translation.Culture.Name);
            // The chosen culture is also saved, so a new provider reads it back from the file.
            Assert.Equal(expected, new AppSettingsProvider(path).AppSettings.Common.Locale.Name);
        }

        // The program's own translator, with the Russian satellite assembly that the build puts beside it.
        [Fact]
        public void SwitchedCultureIsTranslatedButNotSaved()
        {
            var settings = new AppSettingsProvider(NewSettingsPath());
            var translation = new TranslationService();
            var service = new LocalizationService(settings, translation, new FakeTranslation(), new CurrentUICultureProvider());
            try
            {
                // ru-RU must map to the ru satellite resources, as GetCulture reports the language
                // culture ru.
                service.TrySetCulture(CultureInfo.GetCultureInfo("ru-RU"));

                Assert.Equal("ru", translation.GetCulture().Name);
                Assert.Equal("Настройки", translation.Translate("Settings"));
                // Switching the culture at run time leaves the saved Locale null.
                Assert.Null(settings.AppSettings.Common.Locale);
            }
            finally
            {
                // Puts the translator back to English, pass or fail.
                translation.SetCulture(CultureInfo.GetCultureInfo("en"));
            }
        }

        [Theory]
        [InlineData(null, false, "1")]
        [InlineData("junk", false, "1")]
        [InlineData("2", false, "3")]
        [InlineData("3", true, "4")]
        [InlineData("4", true, "4")]
        public void TrialOfferIsReadyAfterThreeDefaultOffers(string stored, bool isReady, string storedAfterShown)
        {
            const string key = @"HKEY_CURRENT_USER\Software\MediaDownloader";
            const string name = "29322-3102";
            var registry = new FakeRegistry();
            if (stored != null)
                registry.TrySetValue(key, name, stored);
            var trialChecker = new TrialCheckerProvider(registry);

            Assert.Equal(isReady, trialChecker.IsTrialReadyToShow());
            trialChecker.SetDefaultOfferShown();
            Assert.Equal(storedAfterShown, registry.TryGetValue(key, name).Value);
        }

        private sealed class FakeRegistry : IRegistryProvider
        {
            private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

            /// <summary>
            /// Key path and value name are joined with "|" into one dictionary key.
            /// </summary>
            public TryGetResult<string> TryGetValue(string keyPath, string valueName) =>
                _values.TryGetValue(keyPath + "|" + valueName, out var value) ? TryGetResult<string>.Found(value) : TryGetResult<string>.NotFound();

            public bool TrySetValue(string keyPath, string valueName, string value)
            {
                _values[keyPath + "|" + valueName] = value;
                return true;
            }

            /// <summary>
            /// A missing value returns true unless throwOnMissingValue is set, in which case it
            /// returns false rather than throwing.
            /// </summary>
            public bool TryDeleteValue(string keyPath, string valueName, bool throwOnMissingValue) =>
                _values.Remove(keyPath + "|" + valueName) || !throwOnMissingValue;
        }

        // Translations for the given languages, as satellite assemblies give them to the translator.
        private sealed class FakeTranslation : ITranslationService, IAmplitudeTracker
        {
            private readonly HashSet<string> _languages;

            public FakeTranslation(params string[] languages) => _languages = new HashSet<string>(languages);

            public CultureInfo Culture { get; private set; }

            /// <summary>
            /// Matching is by two-letter language, so de-AT is known when "de" is listed.
            /// </summary>
            public bool ContainsCulture(CultureInfo culture) => _languages.Contains(culture.TwoLetterISOLanguageName);

            public void SetCulture(CultureInfo culture) => Culture = culture;

            public CultureInfo GetCulture() => Culture;

            public string Translate(string resourceKey) => resourceKey;

            public string GetLanguage() => Culture?.TwoLetterISOLanguageName;

            public void UpdateLanguage()
            {
            }
        }
    }
}
