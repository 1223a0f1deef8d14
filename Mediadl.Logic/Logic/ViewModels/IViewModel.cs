using System.Windows;

namespace Mediadl.Logic.ViewModels
{
    /// <summary>
    /// A view model that owns its view.
    /// </summary>
    public interface IViewModel
    {
        FrameworkElement View { get; }

        string SubHeader { get; }

        void Cleanup();
    }
}
