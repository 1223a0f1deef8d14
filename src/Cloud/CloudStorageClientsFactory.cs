/*
 * Creates CloudStorageClient instances for Google Drive, Dropbox and OneDrive. Each method
 * resolves an ICloudStorageApiClient from the Grace locator under a provider key and pairs it with
 * the shared dispatcher helper. Each call returns a new wrapper, and disposing that wrapper
 * disposes the located API client.
 */
using Grace.DependencyInjection;
using Mediadl.Cloud;
using Mediadl.Logic.Dispatcher;

namespace MediaDownloader.Cloud
{
   public class CloudStorageClientsFactory : ICloudStorageClientsFactory
   {
      private readonly ILocatorService _locatorService;
      private readonly IDispatcherHelper _dispatcherHelper;

      public CloudStorageClientsFactory(ILocatorService locatorService, IDispatcherHelper dispatcherHelper)
      {
         _locatorService = locatorService;
         _dispatcherHelper = dispatcherHelper;
      }

      public CloudStorageClient CreateGoogleDriveClient()
      {
         // The key string must match the name the API client is registered under in the container.
         var apiClient = _locatorService.Locate<ICloudStorageApiClient>(null, null, "GoogleDrive");

         return new CloudStorageClient(apiClient, _dispatcherHelper);
      }

      public CloudStorageClient CreateDropboxClient()
      {
         var apiClient = _locatorService.Locate<ICloudStorageApiClient>(null, null, "Dropbox");

         return new CloudStorageClient(apiClient, _dispatcherHelper);
      }

      public CloudStorageClient CreateOneDriveClient()
      {
         var apiClient = _locatorService.Locate<ICloudStorageApiClient>(null, null, "OneDrive");

         return new CloudStorageClient(apiClient, _dispatcherHelper);
      }
   }
}
