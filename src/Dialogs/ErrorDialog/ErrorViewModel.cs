using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Mediadl.Logic.ViewModels;

namespace MediaDownloader.Dialogs.ErrorDialog
{
    /// <summary>
    /// A modal dialog that shows one error message and closes on OK.
    /// </summary>
    public class ErrorViewModel : FlvtoViewModel<ErrorDialog>
    {
        private ICommand _closeCommand;

        public ErrorViewModel(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(() => TypedView.Close()));

        public interface IFactory
        {
            ErrorViewModel Create(string message);
        }
    }
}
