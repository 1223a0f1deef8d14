/*
 * OneDrive client using the settings and path key "onedrive", with
 * ConfigurationTokens.ApplicationName as its default upload folder.
 */
using Mediadl.Common;
using Mediadl.Settings;

namespace Mediadl.Cloud.OneDrive
{
    public class OneDriveStorageClient : CloudStorageApiClientBase
    {
        public OneDriveStorageClient(IAppSettingsProvider appSettingsProvider)
            : base("onedrive", ConfigurationTokens.ApplicationName, appSettingsProvider)
        {
        }
    }
}
