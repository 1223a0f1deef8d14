/*
 * Contract for the task store. It covers listing tasks, finding one by record id or by media id
 * with format and quality, adding a track or playlist, adding a collection, and moving a track
 * into a collection. MediaTaskListChanged tells listeners that the list or its grouping changed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mediadl.Convert.Models;
using Mediadl.Logic.Workflow.Models;
using Mediadl.MediaSources.Models;

namespace Mediadl.Logic.Workflow
{
    /// <summary>
    /// The store of download tasks: tracks, playlists and collections.
    /// </summary>
    public interface IMediaTaskProvider
    {
        event EventHandler MediaTaskListChanged;

        Task<IReadOnlyCollection<MediaTaskDecoratorBase>> GetTasksAsync();

        Task<MediaTaskDecoratorBase> GetTaskById(long id);

        Task<MediaTaskDecoratorBase> GetTaskByMediaId(string mediaId, ConversionFormat format, bool isHd);

        Task AddAsync(MediaSourceInfo info, ConversionFormat format, bool isHd);

        Task MoveToCollectionAsync(MediaTaskDecoratorBase track, MediaTaskDecoratorBase collection);

        Task AddCollectionAsync(string name, string path);
    }
}
