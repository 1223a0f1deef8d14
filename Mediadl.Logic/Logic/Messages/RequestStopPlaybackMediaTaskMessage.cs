/*
 * Message asking to stop playback of the given media task; it only carries that task.
 */
using Mediadl.Logic.Workflow.Models;

namespace Mediadl.Logic.Messages
{
    public class RequestStopPlaybackMediaTaskMessage
    {
        public RequestStopPlaybackMediaTaskMessage(MediaTaskDecoratorBase mediaTask)
        {
            MediaTask = mediaTask;
        }

        public MediaTaskDecoratorBase MediaTask { get; }
    }
}
