/*
 * Backs the search-partners dialog: the constructor gives the dialog the main window as owner, and
 * the More Details command opens a provider-built plugin URL through the process runner, then
 * closes the dialog with a true result.
 */
using System.Diagnostics;
using GalaSoft.MvvmLight.Command;
using Mediadl.Framework;
using Mediadl.Logic.MainWindowProvider;
using Mediadl.Logic.SearchPartners;
using Mediadl.Logic.ViewModels;
using Mediadl.OperatingSystem.Process;

namespace MediaDownloader.Dialogs.SearchPartnersDialog
{
    public class SearchPartnersViewModel : FlvtoViewModel<SearchPartnersDialog>
    {
        private readonly IProcessRunner _processRunner;
        private readonly ISearchPartnersProvider _searchPartnersProvider;
        private System.Windows.Input.ICommand _moreDetailsCommand;

        public System.Windows.Input.ICommand MoreDetailsCommand
        {
            // The command is created on first access and the same instance is returned afterwards.
            get { return _moreDetailsCommand ?? (_moreDetailsCommand = new RelayCommand(OnMoreDetailsPress, false)); }
        }

        public SearchPartnersViewModel(IMainWindowProvider mainWindowProvider,
            IProcessRunner processRunner,
            ISearchPartnersProvider searchPartnersProvider)
        {
            _processRunner = processRunner;
            _searchPartnersProvider = searchPartnersProvider;

            var window = TypedView;
            // An owner already set elsewhere is kept; only an ownerless dialog gets the main
            // window.
            if (window.Owner == null)
                window.Owner = mainWindowProvider.MainWindow;
        }

        private void OnMoreDetailsPress()
        {
            var url = _searchPartnersProvider.BuildPluginUrl();
            ActionHelper.SafeCall(() => _processRunner.Start(new ProcessStartInfo(url)));

            // In WPF, setting DialogResult closes a dialog opened with ShowDialog and hands true
            // back to its caller.
            TypedView.DialogResult = true;
        }
    }
}
