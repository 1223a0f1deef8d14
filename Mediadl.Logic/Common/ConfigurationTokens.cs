using System;

namespace Mediadl.Common
{
    /// <summary>
    /// Fixed values of the program. Outside services are reached through the
    /// ICommonSettings.ServiceBaseAddress setting, whose default is DefaultServiceBaseAddress.
    /// </summary>
    public static class ConfigurationTokens
    {
        public const string ApplicationName = "Media Downloader";

        public const string DefaultServiceBaseAddress = "http://127.0.0.1:5080/";

        /// <summary>
        /// Registry key under HKEY_CURRENT_USER that holds the program's own values.
        /// </summary>
        public const string RegistrySettingsSubKey = "Software\\MediaDownloader";

        /// <summary>
        /// Command-line argument of the start with Windows: the program starts in the tray.
        /// </summary>
        public const string AutoRunArgument = "/autorun";

        /// <summary>
        /// Pages of the program's site, relative to the services' base address (IShellExecutor opens them there).
        /// </summary>
        public const string PaymentInfoUrl = "help/payment";

        public const string HowToUseCookiesUrl = "help/cookies";

        public const int MaxDownloadsWithLicenseInitialValue = 4;

        public const int MaxDownloadsNoLicenseInitialValue = 2;

        /// <summary>
        /// How long a tray popup stays before it hides.
        /// </summary>
        public static TimeSpan ClipboardCheckBaloonTimeout { get; } = TimeSpan.FromSeconds(10);

        public static TimeSpan AutomaticUpdateCheckInterval { get; } = TimeSpan.FromHours(6);
    }
}
