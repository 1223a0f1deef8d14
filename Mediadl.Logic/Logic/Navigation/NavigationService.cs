using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Navigation;
using Grace.DependencyInjection;
using Mediadl.Logic.ViewModels;

namespace Mediadl.Logic.Navigation
{
    /// <summary>
    /// Keeps its own history of (view model, extra data), so the same page may appear several
    /// times with different data (a playlist opened from the download page). The frame's own
    /// journal is not used. A page that GoBack leaves is cleaned up unless the history still holds
    /// it. Call on the UI thread.
    /// </summary>
    public class NavigationService : INavigationServiceEx
    {
        private readonly ILocatorService _locator;
        private readonly Stack<(IViewModel ViewModel, object ExtraData)> _history = new Stack<(IViewModel, object)>();
        private Frame _frame;

        public NavigationService(ILocatorService locator)
        {
            _locator = locator;
        }

        public void Initialize(Frame frame)
        {
            _frame = frame;
            _frame.NavigationUIVisibility = NavigationUIVisibility.Hidden;
            _frame.Navigated += (s, e) =>
            {
                while (_frame.CanGoBack)
                    _frame.RemoveBackEntry();
            };
        }

        public void Navigate(Type viewModelType, object extraData)
        {
            var viewModel = (IViewModel)_locator.Locate(viewModelType);
            _history.Push((viewModel, extraData));
            _frame.Navigate(viewModel.View);
            (viewModel as INavigableViewModel)?.OnNavigated(extraData);
        }

        public void GoBack()
        {
            if (_history.Count < 2)
                return;

            var left = _history.Pop().ViewModel;
            var (viewModel, extraData) = _history.Peek();
            _frame.Navigate(viewModel.View);
            (viewModel as INavigableViewModel)?.OnNavigatedBack(extraData);
            if (!_history.Any(entry => entry.ViewModel == left))
                left.Cleanup();
        }
    }
}
