/*
 * Dropbox client using the settings and path key "dropbox", with
 * ConfigurationTokens.ApplicationName as its default upload folder.
 */
using Mediadl.Common;
using Mediadl.Settings;

namespace Mediadl.Cloud.Dropbox
{
    public class DropboxStorageClient : CloudStorageApiClientBase
    {
        public DropboxStorageClient(IAppSettingsProvider appSettingsProvider)
            : base("dropbox", ConfigurationTokens.ApplicationName, appSettingsProvider)
        {
        }
    }
}
