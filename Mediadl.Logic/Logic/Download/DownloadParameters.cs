/*
 * Keeps the used free download count in memory. It is read from the registry at construction and
 * written back after each counted download. The free downloads left and IsSpeedFaked are both
 * derived from this count together with the license status.
 */
using System;
using System.Threading;
using Mediadl.Analytics.Providers;
using Mediadl.OperatingSystem.Registry;

namespace Mediadl.Logic.Download
{
    /// <summary>
    /// An unlicensed user has a fixed number of free downloads; the used count is kept in the
    /// program's registry settings. A licensed user's downloads are not counted.
    /// </summary>
    public class DownloadParameters : IDownloadParameters
    {
        public const int FreeDownloadsCount = 5;
        private const string UsedFreeDownloadsRegistryName = "FreeDownloadsUsed";

        private readonly ILicenseStatusProvider _licenseStatusProvider;
        private readonly IRegistryAppSettingsProvider _registryAppSettingsProvider;
        private int _used;

        public DownloadParameters(ILicenseStatusProvider licenseStatusProvider, IRegistryAppSettingsProvider registryAppSettingsProvider)
        {
            _licenseStatusProvider = licenseStatusProvider;
            _registryAppSettingsProvider = registryAppSettingsProvider;
            var stored = registryAppSettingsProvider.TryGetValue(UsedFreeDownloadsRegistryName);
            // A missing or non-numeric stored value starts the count at 0.
            _used = stored.IsFound && int.TryParse(stored.Value, out var used) ? used : 0;
        }

        /// <summary>
        /// Clamped at 0, so a stored count of 7 gives 0 rather than -2.
        /// </summary>
        public int FreeDownloadsLeft => Math.Max(0, FreeDownloadsCount - _used);

        public event EventHandler FreeDownloadsLeftChanged;

        /// <summary>
        /// True only when the free downloads are used up and the user is not licensed.
        /// </summary>
        public bool IsSpeedFaked => FreeDownloadsLeft == 0 && !_licenseStatusProvider.GetIsLicensed();

        public void CountCompletedDownload()
        {
            // Once nothing is left, or the user is licensed, no count is taken, nothing is written
            // and no event is raised.
            if (FreeDownloadsLeft == 0 || _licenseStatusProvider.GetIsLicensed())
            {
                return;
            }

            // Interlocked.Increment returns the new count, and that is the value stored: 2 used
            // becomes 3, and "3" is written.
            _registryAppSettingsProvider.TrySetValue(UsedFreeDownloadsRegistryName, Interlocked.Increment(ref _used).ToString());
            // The event is raised on the calling thread, which for a completed download is the
            // download's worker thread.
            FreeDownloadsLeftChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
