using Mediadl.Logic.ViewModels;

namespace MediaDownloader.Notify.TrayMessage
{
    /// <summary>
    /// Tray balloon showing one text message.
    /// </summary>
    public class TrayMessageViewModel : FlvtoViewModel<TrayMessagePopup>
    {
        private string _message;

        public TrayMessageViewModel(string message)
        {
            Message = message;
        }

        // Set after the base constructor gave the view its DataContext, so the change is raised.
        public string Message
        {
            get => _message;
            private set => Set(ref _message, value);
        }

        public interface IFactory
        {
            TrayMessageViewModel Create(string message);
        }
    }
}
