/*
 * Hands the downloads list's live SelectedItems to any DownloadViewModel that becomes the data
 * context, and runs the view model's scroll command when the search results are scrolled down to
 * their end.
 */
using System.Windows.Controls;
using Mediadl.Logic.Navigation;

namespace MediaDownloader.Pages.Download
{
    public partial class DownloadPage : NavigablePage
    {
        public DownloadPage()
        {
            InitializeComponent();
            // ListView.SelectedItems cannot be bound: the view model gets the live list.
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is DownloadViewModel viewModel)
                    viewModel.SelectedItems = _downloadsList.SelectedItems;
            };
        }

        private void OnSearchResultScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only downward scrolls that reach within one unit of the end count; for example,
            // offset 900 plus viewport 100 against extent 1000.5 passes.
            if (e.VerticalChange > 0 && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight - 1)
                (DataContext as DownloadViewModel)?.OnSearchResultScrollCommand.Execute(null);
        }
    }
}
