using System;
using System.IO;
using Mediadl.Common;
using Mediadl.JsonStorage;
using Mediadl.Settings.Exceptions;
using Newtonsoft.Json;

namespace Mediadl.Settings
{
    /// <summary>
    /// Keeps the settings as indented JSON in %AppData%\&lt;application name&gt;\settings.json. A missing
    /// file means first run and gives the defaults; an unreadable one gives the defaults too.
    /// </summary>
    public class AppSettingsProvider : IAppSettingsProvider
    {
        // A null in the file (e.g. "Common": null) keeps the default instead of leaving a hole.
        private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        private readonly object _sync = new object();
        private readonly string _filePath;

        public AppSettingsProvider()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                ConfigurationTokens.ApplicationName, "settings.json"))
        {
        }

        public AppSettingsProvider(string filePath)
        {
            _filePath = filePath;
            AppSettings = Load(out var isFirstRun);
            AppSettings.Common.IsFirstRun = isFirstRun;
        }

        public event EventHandler AppSettingsSaved;

        public AppSettings AppSettings { get; }

        IAppSettings IAppSettingsProvider.AppSettings => AppSettings;

        public void Save()
        {
            lock (_sync)
            {
                try
                {
                    // Written beside the file first, so a failed write never leaves half a file.
                    new JsonStorageProvider().Save(_filePath, AppSettings);
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    throw new SaveSettingsException($"The settings could not be saved to {_filePath}.", exception);
                }
            }

            AppSettingsSaved?.Invoke(this, EventArgs.Empty);
        }

        private AppSettings Load(out bool isFirstRun)
        {
            isFirstRun = !File.Exists(_filePath);
            if (isFirstRun)
            {
                return new AppSettings();
            }

            try
            {
                return JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(_filePath), ReadSettings) ?? new AppSettings();
            }
            catch (Exception)
            {
                // Unreadable, malformed or holding values this version cannot take (e.g. an unknown culture).
                return new AppSettings();
            }
        }
    }
}
