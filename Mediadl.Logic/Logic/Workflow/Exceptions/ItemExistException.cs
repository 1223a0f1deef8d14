using System;

namespace Mediadl.Logic.Workflow.Exceptions
{
    /// <summary>
    /// An item with the same identity is already in the task list.
    /// </summary>
    public class ItemExistException : Exception
    {
        public ItemExistException() : base("The item already exists.")
        {
        }
    }
}
