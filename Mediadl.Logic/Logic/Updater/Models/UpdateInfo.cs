using System;

namespace Mediadl.Logic.Updater.Models
{
    /// <summary>The latest version that the update feed offers.</summary>
    public class UpdateInfo
    {
        public UpdateInfo(Version version, bool isCritical)
        {
            Version = version;
            IsCritical = isCritical;
        }

        public Version Version { get; }

        public bool IsCritical { get; }
    }
}
