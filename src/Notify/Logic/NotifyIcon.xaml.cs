namespace MediaDownloader.Notify.Logic
{
    /// <summary>
    /// The tray icon. It lives outside any window, so it is created explicitly.
    /// </summary>
    public partial class NotifyIcon
    {
        public NotifyIcon()
        {
            InitializeComponent();
            ForceCreate(false);
            // Made before the application exists, so the icon is removed at shutdown here.
            Dispatcher.ShutdownStarted += (sender, e) => Dispose();
        }
    }
}
