using Mediadl.Logic.Navigation;
using Mediadl.Logic.ViewModels;
using MediaDownloader.Pages.Download;

namespace MediaDownloader.MainWindow
{
    /// <summary>
    /// The main window's view model. Its frame shows the pages through the navigation service,
    /// starting with the download page.
    /// </summary>
    public class MainViewModel : FlvtoViewModel<MainWindow>
    {
        public MainViewModel(INavigationServiceEx navigationService)
        {
            navigationService.Initialize(TypedView._frame);
            navigationService.Navigate(typeof(DownloadViewModel), null);
        }
    }
}
