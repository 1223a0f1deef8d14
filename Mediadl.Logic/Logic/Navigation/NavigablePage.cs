using System.Windows.Controls;

namespace Mediadl.Logic.Navigation
{
    /// <summary>
    /// A page that the navigation service shows in the main window's frame.
    /// </summary>
    public class NavigablePage : Page
    {
    }
}
