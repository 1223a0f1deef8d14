/*
 * Task states. Declaration order sets the values that other code compares with < and Min.
 */
namespace Mediadl.Logic.Workflow.Enums
{
    public enum MediaTaskStatus
    {
        Queued,
        Downloading,
        Converting,
        Paused,
        Failed,
        Completed
    }
}
