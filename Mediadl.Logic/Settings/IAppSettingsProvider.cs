using System;

namespace Mediadl.Settings
{
    public interface IAppSettingsProvider
    {
        IAppSettings AppSettings { get; }

        /// <summary>
        /// Writes the settings file; throws SaveSettingsException when it cannot be written.
        /// </summary>
        void Save();

        event EventHandler AppSettingsSaved;
    }
}
