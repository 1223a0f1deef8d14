using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Mediadl.Common;
using Mediadl.Settings.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Mediadl.Settings
{
    /// <summary>
    /// The settings file's content. Sections are concrete types so Json.NET can create them; a value
    /// missing from the file keeps the default given here.
    /// </summary>
    public class AppSettings : IAppSettings
    {
        public CommonSettings Common { get; set; } = new CommonSettings();
        public PlayerSettings Player { get; set; } = new PlayerSettings();
        public CloudSettings Cloud { get; set; } = new CloudSettings();
        public DownloadSettings Download { get; set; } = new DownloadSettings();
        public SubscriptionSettings Subscription { get; set; } = new SubscriptionSettings();

        ICommonSettings IAppSettings.Common => Common;
        IPlayerSettings IAppSettings.Player => Player;
        ICloudSettings IAppSettings.Cloud => Cloud;
        IDownloadSettings IAppSettings.Download => Download;
        ISubscriptionSettings IAppSettings.Subscription => Subscription;
    }

    public class CommonSettings : ICommonSettings
    {
        [JsonIgnore]
        public bool IsFirstRun { get; set; }
        public CultureInfo Locale { get; set; }
        public bool IsShowPopups { get; set; } = true;
        public bool IsWindowsStartup { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public UpdateModeEnum UpdateMode { get; set; } = UpdateModeEnum.Auto;
        public bool MinimizeToTrayOnClose { get; set; } = true;
        public string ServiceBaseAddress { get; set; } = ConfigurationTokens.DefaultServiceBaseAddress;
    }

    public class PlayerSettings : IPlayerSettings
    {
        public double Volume { get; set; } = 0.5;
        public bool IsPlayNext { get; set; } = true;
        public bool IsExternalPlayer { get; set; }
    }

    public class DownloadSettings : IDownloadSettings
    {
        public string DownloadPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        public bool IsTempInDownloadFolder { get; set; }
        public bool IsHDQuality { get; set; } = true;
        public bool UseSubfolders { get; set; }
        public int MaxDownloads { get; set; } = ConfigurationTokens.MaxDownloadsNoLicenseInitialValue;
    }

    public class CloudSettings : ICloudSettings
    {
        public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
    }

    public class SubscriptionSettings : ISubscriptionSettings
    {
    }
}
