using Mediadl.Logic.Navigation;

namespace MediaDownloader.Pages.Download
{
    public partial class DownloadPage : NavigablePage
    {
        public DownloadPage()
        {
            // Loads the markup; _downloadInput stays null until this runs.
            InitializeComponent();
        }
    }
}
