using Mediadl.Logic.Navigation;

namespace MediaDownloader.Pages.MyFiles
{
    /// <summary>
    /// Логика взаимодействия для MyFilesPage.xaml
    /// </summary>
    public partial class MyFilesPage : NavigablePage
    {
        /// <summary>
        /// Named XAML elements such as _sortPopup are assigned only once InitializeComponent runs.
        /// </summary>
        public MyFilesPage()
        {
            InitializeComponent();
        }
    }
}
