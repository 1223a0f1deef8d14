/*
 * Message asking for one media task to be played; it only carries that task as given.
 */
using Mediadl.Logic.Workflow.Models;

namespace Mediadl.Logic.Messages
{
    public class RequestPlayMediaTaskMessage
    {
        public RequestPlayMediaTaskMessage(MediaTaskDecoratorBase mediaTask)
        {
            MediaTask = mediaTask;
        }

        public MediaTaskDecoratorBase MediaTask { get; }
    }
}
