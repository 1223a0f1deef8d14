using System;
using System.Windows.Controls;

namespace Mediadl.Logic.Navigation
{
    /// <summary>
    /// Shows pages in the main window's frame by view-model type and keeps the back history.
    /// </summary>
    public interface INavigationServiceEx
    {
        /// <summary>
        /// The frame that shows the pages; set once by the main window's view model.
        /// </summary>
        void Initialize(Frame frame);

        /// <summary>
        /// Locates the view model (an IViewModel whose view is a page) and shows its page.
        /// </summary>
        void Navigate(Type viewModelType, object extraData);

        /// <summary>
        /// Shows the previous page; does nothing when there is none.
        /// </summary>
        void GoBack();
    }
}
