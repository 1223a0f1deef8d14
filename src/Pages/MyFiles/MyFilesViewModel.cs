using Mediadl.Logic.ViewModels;

namespace MediaDownloader.Pages.MyFiles
{
    /// <summary>
    /// View model of the library page.
    /// </summary>
    public class MyFilesViewModel : FlvtoViewModel<MyFilesPage>
    {
        public MyFilesViewModel()
        {
        }
    }
}
