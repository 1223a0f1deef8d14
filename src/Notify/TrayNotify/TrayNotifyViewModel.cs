using Mediadl.Logic.Localization;
using Mediadl.Logic.ViewModels;

namespace MediaDownloader.Notify.TrayNotify
{
    /// <summary>
    /// Tray balloon telling that the program keeps working in the background.
    /// </summary>
    public class TrayNotifyViewModel : FlvtoViewModel<TrayNotifyPopup>
    {
        private string _message;

        public TrayNotifyViewModel(ITranslationService translationService)
        {
            Message = translationService.Translate("WorkInBackgroundMessage");
        }

        // Set after the base constructor gave the view its DataContext, so the change is raised.
        public string Message
        {
            get => _message;
            private set => Set(ref _message, value);
        }

        public interface IFactory
        {
            TrayNotifyViewModel Create();
        }
    }
}
