using System;
using System.Threading;
using System.Threading.Tasks;

namespace Mediadl.Cloud.OneDrive
{
    public class OneDriveStorageClient : ICloudStorageApiClient
    {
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
