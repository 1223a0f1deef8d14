/*
 * Chooses whether a view opens modelessly or as an owned modal dialog.
 */
namespace Mediadl.Framework.Wpf.Dialogs
{
    public enum WindowMode
    {
        Window,
        Dialog
    }
}
