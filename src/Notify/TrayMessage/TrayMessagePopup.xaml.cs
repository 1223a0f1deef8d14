/*
 * Code-behind of a tray popup; its constructor only loads the XAML.
 */
namespace MediaDownloader.Notify.TrayMessage
{
    public partial class TrayMessagePopup
    {
        public TrayMessagePopup()
        {
            InitializeComponent();
        }
    }
}
