namespace MediaDownloader.Dialogs.ErrorDialog
{
    /// <summary>
    /// Interaction logic for ErrorDialog.xaml
    /// </summary>
    public partial class ErrorDialog
    {
        public ErrorDialog()
        {
            InitializeComponent();
        }
    }
}
