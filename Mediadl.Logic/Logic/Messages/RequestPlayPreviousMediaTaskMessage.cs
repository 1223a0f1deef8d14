/*
 * Message asking to play the task before the given current one; it only holds that task.
 */
using Mediadl.Logic.Workflow.Models;

namespace Mediadl.Logic.Messages
{
    public class RequestPlayPreviousMediaTaskMessage
    {
        public RequestPlayPreviousMediaTaskMessage(MediaTaskDecoratorBase current)
        {
            Current = current;
        }

        public MediaTaskDecoratorBase Current { get; }
    }
}
