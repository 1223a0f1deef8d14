using System.Collections.Generic;
using System.Globalization;
using Mediadl.Settings.Enums;

namespace Mediadl.Settings
{
    public interface IAppSettings
    {
        ICommonSettings Common { get; }
        IPlayerSettings Player { get; }
        ICloudSettings Cloud { get; }
        IDownloadSettings Download { get; }
        ISubscriptionSettings Subscription { get; }
    }

    public interface ICommonSettings
    {
        /// <summary>
        /// True while no settings file existed when the program started.
        /// </summary>
        bool IsFirstRun { get; }
        CultureInfo Locale { get; set; }
        bool IsShowPopups { get; set; }
        bool IsWindowsStartup { get; set; }
        UpdateModeEnum UpdateMode { get; set; }
        bool MinimizeToTrayOnClose { get; set; }

        /// <summary>
        /// The one base address of every outside service the program talks to.
        /// </summary>
        string ServiceBaseAddress { get; set; }
    }

    public interface IPlayerSettings
    {
        /// <summary>
        /// 0..1, the scale of MediaElement.Volume.
        /// </summary>
        double Volume { get; set; }
        bool IsPlayNext { get; set; }
        bool IsExternalPlayer { get; set; }
    }

    public interface IDownloadSettings
    {
        string DownloadPath { get; set; }
        bool IsTempInDownloadFolder { get; set; }
        bool IsHDQuality { get; set; }
        bool UseSubfolders { get; set; }
        int MaxDownloads { get; set; }
    }

    public interface ICloudSettings
    {
        /// <summary>
        /// The signed-in drives' access tokens, by drive name.
        /// </summary>
        Dictionary<string, string> Tokens { get; }
    }

    public interface ISubscriptionSettings
    {
    }
}
