namespace Mediadl.Logic.Exceptions.Models
{
    /// <summary>
    /// How the user is told. Default follows the exception type. Silent and Never show nothing;
    /// OnlyDebug writes to the debug output only; Dialog and Show open the error dialog; Notify
    /// and Notification show a tray message.
    /// </summary>
    public enum NotificationMode
    {
        Default,
        Silent,
        Never,
        OnlyDebug,
        Dialog,
        Show,
        Notify,
        Notification
    }
}
