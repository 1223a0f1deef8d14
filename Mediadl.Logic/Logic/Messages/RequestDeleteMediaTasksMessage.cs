/*
 * Message naming the media tasks to delete; it keeps the collection reference it is given and
 * checks nothing about it.
 */
using System.Collections.Generic;
using Mediadl.Logic.Workflow.Models;

namespace Mediadl.Logic.Messages
{
    public class RequestDeleteMediaTasksMessage
    {
        public RequestDeleteMediaTasksMessage(IReadOnlyCollection<MediaTaskDecoratorBase> mediaTasks)
        {
            MediaTasks = mediaTasks;
        }

        public IReadOnlyCollection<MediaTaskDecoratorBase> MediaTasks { get; }
    }
}
