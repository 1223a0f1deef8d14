using System;

namespace Mediadl.Logic.Workflow.Exceptions
{
    /// <summary>
    /// A task for the same media, format and quality exists and can neither resume nor retry.
    /// </summary>
    public class DownloadItemAlreadyExistException : Exception
    {
        public DownloadItemAlreadyExistException() : base("This item has already been downloaded.")
        {
        }
    }
}
