/*
 * A track decorator that adds Play, which sends a play request for this track through the
 * messenger. The media task provider handles that request and opens the file itself when an
 * external player is set.
 */
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Analytics.Models;
using Mediadl.Logic.Download;
using Mediadl.Logic.Messages;
using Mediadl.Storage.Models;

namespace Mediadl.Logic.Workflow.Models
{
    public class MediaTaskSingleDecorator : MediaTaskDecoratorBase
    {
        private readonly IMessenger _messenger;

        public MediaTaskSingleDecorator(MediaTask mediaTask, IMessenger messenger, IDownloadProvider downloadProvider) : base(mediaTask, downloadProvider)
        {
            _messenger = messenger;
        }

        /// <summary>
        /// Asks the player to play this track.
        /// </summary>
        public void Play(CommandFrom from) => _messenger.Send(new RequestPlayMediaTaskMessage(this));
    }
}
