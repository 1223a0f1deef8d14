namespace MediaDownloader.Notify.ConvertibleLink
{
    /// <summary>
    ///     Interaction logic for ConvertibleLinkPopup.xaml
    /// </summary>
    public partial class ConvertibleLinkPopup
    {
        /// <summary>
        ///     Class constructor
        /// </summary>
        public ConvertibleLinkPopup()
        {
            // Loads the markup, which contains only the _mask border.
            InitializeComponent();
        }
    }
}
