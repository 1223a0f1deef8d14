using System;

namespace Mediadl.Logic.Updater.Models
{
    /// <summary>The latest version that the update feed offers.</summary>
    public class UpdateInfo
    {
        public UpdateInfo(Version version, bool isCritical, string url)
        {
            Version = version;
            IsCritical = isCritical;
            Url = url;
        }

        public Version Version { get; }

        public bool IsCritical { get; }

        /// <summary>Where the installer of this version is downloaded from.</summary>
        public string Url { get; }
    }
}
