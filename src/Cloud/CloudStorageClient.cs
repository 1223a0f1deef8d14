/*
 * Uploads playable media items to a cloud storage service through an injected API client,
 * authenticating first when the client is not yet signed in. UploadAsync authenticates, then
 * gathers playable single tasks and the playable single children of playlists. It uploads each
 * file in turn and reports whole-percent progress. Disposing this object disposes the API client,
 * so the instance owns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Mediadl.Cloud;
using Mediadl.Cloud.Exceptions;
using Mediadl.Cloud.OneDrive;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Workflow.Models;

namespace MediaDownloader.Cloud
{
   public sealed class CloudStorageClient : IDisposable
   {
      #region Constructor

      public CloudStorageClient(ICloudStorageApiClient client, IDispatcherHelper dispatcherHelper)
      {
         _apiClient = client;
         _dispatcherHelper = dispatcherHelper;
      }

      #endregion


      #region Fields and Properties

      private readonly ICloudStorageApiClient _apiClient;
      private readonly IDispatcherHelper _dispatcherHelper;

      #endregion


      #region Methods

      public async Task UploadAsync(IReadOnlyCollection<MediaTaskDecoratorBase> items, IProgress<int> progress = null, CancellationToken cancellationToken = default)
      {
         if (!_apiClient.IsAuthenticated)
         {
            try
            {
               if (_apiClient is OneDriveStorageClient)
               {
                  Task authTask = null;

                  // The OneDrive client's AuthAsync is started inside the dispatcher callback, and
                  // the returned task is captured there and awaited only after the dispatcher call
                  // finishes.
                  await _dispatcherHelper.RunAsync(() => authTask = _apiClient.AuthAsync(cancellationToken));

                  await authTask.ConfigureAwait(false);
               }
               else
               {
                  await _apiClient.AuthAsync(cancellationToken).ConfigureAwait(false);
               }
            }
            catch (OperationCanceledException)
            {
               // Cancellation passes through unwrapped so callers can tell it apart from
               // authentication failures, which are wrapped in CloudAuthenticateException.
               throw;
            }
            catch (Exception ex)
            {
               throw new CloudAuthenticateException(ex);
            }
         }
         // Checked again because authentication can complete without leaving the client
         // authenticated.
         if (!_apiClient.IsAuthenticated)
         {
            throw new CloudAuthenticateException();
         }

         var filteredSingleTasks = items.Where(w => w is MediaTaskSingleDecorator && w.CanPlay()).ToArray();

         // Playlists with null Children are skipped, and only direct children that are playable
         // single decorators are kept; nested playlists are not descended into.
         var filteredPlaylistTasks = items.Where(w => w is MediaTaskPlaylistDecorator && w.Children != null)
                                          .SelectMany(w => w.Children)
                                          .Where(track => track is MediaTaskSingleDecorator && track.CanPlay())
                                          .ToArray();

         // Singles are uploaded first, then playlist tracks; no duplicates are removed between the
         // two lists.
         var totalTracks = filteredSingleTasks.Concat(filteredPlaylistTasks)
                                              .ToArray();


         for (var i = 0; i < totalTracks.Length; i++)
         {
            var task = totalTracks[i];

            // Cancellation is checked before each upload and stops the loop quietly instead of
            // throwing.
            if (cancellationToken.IsCancellationRequested)
            {
               break;
            }
            await _apiClient.UploadFileAsync(task.FilePath, null, cancellationToken).ConfigureAwait(false);

            // Integer division, e.g. with 3 tracks this reports 33, 66, then 100; with no tracks
            // the loop never runs, so there is no division by zero.
            progress?.Report((i + 1) * 100 / totalTracks.Length);
         }
         // Guarantees a final 100 even when there were no tracks, but not after cancellation.
         if (!cancellationToken.IsCancellationRequested)
         {
            progress?.Report(100);
         }
      }

      public void Dispose()
      {
         _apiClient?.Dispose();
      }

      #endregion
   }
}
