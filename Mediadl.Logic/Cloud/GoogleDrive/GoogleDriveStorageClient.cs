using Mediadl.OperatingSystem.Registry;
using Mediadl.Settings;

namespace Mediadl.Cloud.GoogleDrive
{
    public class GoogleDriveStorageClient : CloudStorageApiClientBase
    {
        /// <summary>
        /// Files go into a folder named after the application unless a folder is given.
        /// </summary>
        public GoogleDriveStorageClient(string applicationName, IAppSettingsProvider appSettingsProvider, IRegistryProvider registryProvider)
            : base("googledrive", applicationName, appSettingsProvider)
        {
        }
    }
}
