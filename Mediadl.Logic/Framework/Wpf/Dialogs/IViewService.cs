using System.Windows;
using Mediadl.Logic.ViewModels;

namespace Mediadl.Framework.Wpf.Dialogs
{
    /// <summary>
    /// Shows the views of view models. The view of a view model shown as a window or dialog must
    /// be a Window.
    /// </summary>
    public interface IViewService
    {
        /// <summary>
        /// Locates the view model in the container and returns its window, not shown yet.
        /// </summary>
        Window CreateWindow<TViewModel>(WindowMode mode) where TViewModel : IViewModel;

        /// <summary>
        /// Locates the view model in the container and shows its window modally.
        /// </summary>
        bool? OpenDialog<TViewModel>() where TViewModel : IViewModel;

        bool? OpenDialog(IViewModel viewModel);

        void OpenWindow(IViewModel viewModel);

        /// <summary>
        /// The number of visible windows of the application.
        /// </summary>
        int GetOpenedWindowsCount();
    }
}
