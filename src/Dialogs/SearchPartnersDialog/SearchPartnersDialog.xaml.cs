/*
 * Code-behind that only builds the dialog's XAML-defined content in its constructor.
 */
namespace MediaDownloader.Dialogs.SearchPartnersDialog
{
    public partial class SearchPartnersDialog
    {
        public SearchPartnersDialog()
        {
            InitializeComponent();
        }
    }
}
