/*
 * Message asking to play the task after the given current one; it only holds that task.
 */
using Mediadl.Logic.Workflow.Models;

namespace Mediadl.Logic.Messages
{
    public class RequestPlayNextMediaTaskMessage
    {
        public RequestPlayNextMediaTaskMessage(MediaTaskDecoratorBase current)
        {
            Current = current;
        }

        public MediaTaskDecoratorBase Current { get; }
    }
}
