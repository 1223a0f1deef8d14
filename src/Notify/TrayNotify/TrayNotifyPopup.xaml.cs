/*
 * Code-behind of another tray popup; it only loads its XAML.
 */
namespace MediaDownloader.Notify.TrayNotify
{
    public partial class TrayNotifyPopup
    {
        public TrayNotifyPopup()
        {
            InitializeComponent();
        }
    }
}
