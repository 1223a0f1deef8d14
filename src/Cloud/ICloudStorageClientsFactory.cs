/*
 * Contract for creating upload clients for Google Drive, Dropbox and OneDrive.
 */
namespace MediaDownloader.Cloud
{
   public interface ICloudStorageClientsFactory
   {
      CloudStorageClient CreateGoogleDriveClient();

      CloudStorageClient CreateDropboxClient();

      CloudStorageClient CreateOneDriveClient();
   }
}
