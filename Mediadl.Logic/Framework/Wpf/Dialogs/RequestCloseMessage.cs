using GalaSoft.MvvmLight.Messaging;

namespace Mediadl.Framework.Wpf.Dialogs
{
    /// <summary>
    /// Asks the view service to close the window whose view model is the sender.
    /// </summary>
    public class RequestCloseMessage : MessageBase
    {
        public RequestCloseMessage(object sender) : base(sender)
        {
        }
    }
}
