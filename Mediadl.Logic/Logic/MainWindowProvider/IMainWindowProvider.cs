using System.Windows;

namespace Mediadl.Logic.MainWindowProvider
{
    public interface IMainWindowProvider
    {
        /// <summary>
        /// The main window; the first read creates and shows it.
        /// </summary>
        Window MainWindow { get; }
    }
}
