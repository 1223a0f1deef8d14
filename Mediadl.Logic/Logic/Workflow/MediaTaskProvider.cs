using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mediadl.Convert.Models;
using Mediadl.Logic.Workflow.Models;
using Mediadl.MediaSources.Models;

namespace Mediadl.Logic.Workflow
{
    public class MediaTaskProvider : IMediaTaskProvider
    {
        public event EventHandler MediaTaskListChanged;

        public Task<IReadOnlyCollection<MediaTaskDecoratorBase>> GetTasksAsync() => throw new NotImplementedException();

        public Task<MediaTaskDecoratorBase> GetTaskById(long id) => throw new NotImplementedException();

        public Task<MediaTaskDecoratorBase> GetTaskByMediaId(string mediaId, ConversionFormat format, bool isHd) => throw new NotImplementedException();

        public Task AddAsync(MediaSourceInfo info, ConversionFormat format, bool isHd) => throw new NotImplementedException();

        public Task MoveToCollectionAsync(MediaTaskDecoratorBase track, MediaTaskDecoratorBase collection) => throw new NotImplementedException();

        public Task AddCollectionAsync(string name, string path) => throw new NotImplementedException();
    }
}
