using System.Windows;
using GalaSoft.MvvmLight;

namespace Mediadl.Logic.ViewModels
{
    /// <summary>
    /// The base view model. The view is created with the view model and gets it as DataContext,
    /// so TypedView is usable inside a derived constructor.
    /// </summary>
    public abstract class FlvtoViewModel<TView> : ViewModelBase, IViewModel where TView : FrameworkElement, new()
    {
        protected FlvtoViewModel()
        {
            TypedView = new TView();
            TypedView.DataContext = this;
        }

        public TView TypedView { get; }

        public FrameworkElement View => TypedView;

        public virtual string SubHeader => null;
    }
}
