/*
 * Wraps a stored MediaTask in a decorator chosen by its Type, passing the injected messenger and
 * download provider on to the decorator.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Logic.Workflow.Models;
using Mediadl.Storage.Models;

namespace Mediadl.Logic.Download.Model.Decorators
{
    public interface IMediaTaskDecoratorFactory
    {
        // A track, or a playlist or collection holding the children.
        MediaTaskDecoratorBase Create(MediaTask mediaTask, IEnumerable<MediaTaskDecoratorBase> children);
    }

    public class MediaTaskDecoratorFactory : IMediaTaskDecoratorFactory
    {
        private readonly IMessenger _messenger;
        private readonly IDownloadProvider _downloadProvider;

        public MediaTaskDecoratorFactory(IMessenger messenger, IDownloadProvider downloadProvider)
        {
            _messenger = messenger;
            _downloadProvider = downloadProvider;
        }

        /// <summary>
        /// Only Type Single gives a MediaTaskSingleDecorator, which receives the messenger and no
        /// children. Any other type gives a MediaTaskPlaylistDecorator holding the given children,
        /// so the children have to be decorated before their parent.
        /// </summary>
        public MediaTaskDecoratorBase Create(MediaTask mediaTask, IEnumerable<MediaTaskDecoratorBase> children) =>
            mediaTask.Type == MediaTaskType.Single
                ? new MediaTaskSingleDecorator(mediaTask, _messenger, _downloadProvider)
                : (MediaTaskDecoratorBase)new MediaTaskPlaylistDecorator(mediaTask, children, _downloadProvider);
    }
}
