using System;
using System.Threading;
using System.Threading.Tasks;
using Mediadl.OperatingSystem.Registry;
using Mediadl.Settings;

namespace Mediadl.Cloud.GoogleDrive
{
    public class GoogleDriveStorageClient : ICloudStorageApiClient
    {
        private readonly string _applicationName;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IRegistryProvider _registryProvider;

        public GoogleDriveStorageClient(string applicationName, IAppSettingsProvider appSettingsProvider, IRegistryProvider registryProvider)
        {
            _applicationName = applicationName;
            _appSettingsProvider = appSettingsProvider;
            _registryProvider = registryProvider;
        }

        public bool IsAuthenticated => throw new NotImplementedException();

        public Task AuthAsync(CancellationToken cancellationToken) => throw new NotImplementedException();

        public Task<bool> CheckIsCredentialSavedAsync() => throw new NotImplementedException();

        public Task SignOutAsync() => throw new NotImplementedException();

        public Task UploadFileAsync(string filePath, string folderName, CancellationToken cancellationToken) => throw new NotImplementedException();

        public void Dispose()
        {
        }
    }
}
