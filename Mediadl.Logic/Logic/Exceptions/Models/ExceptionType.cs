namespace Mediadl.Logic.Exceptions.Models
{
    /// <summary>
    /// What kind of failure is reported. Decides how the user is told when the notification mode
    /// is Default.
    /// </summary>
    public enum ExceptionType
    {
        Handled,
        Unhandled,
        Local,
        Error,
        ProcessException,
        Notification,
        NonCritical,
        Critical
    }
}
