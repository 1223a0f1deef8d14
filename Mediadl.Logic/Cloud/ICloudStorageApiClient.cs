using System;
using System.Threading;
using System.Threading.Tasks;

namespace Mediadl.Cloud
{
    /// <summary>
    /// A cloud drive account: sign-in, saved credentials, upload.
    /// </summary>
    public interface ICloudStorageApiClient : IDisposable
    {
        bool IsAuthenticated { get; }

        Task AuthAsync(CancellationToken cancellationToken);

        Task<bool> CheckIsCredentialSavedAsync();

        Task SignOutAsync();

        /// <summary>
        /// Uploads a file into the given drive folder, or into the program's folder when it is null.
        /// </summary>
        Task UploadFileAsync(string filePath, string folderName, CancellationToken cancellationToken);
    }
}
