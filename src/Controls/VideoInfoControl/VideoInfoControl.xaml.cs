using System.Windows.Controls;

namespace MediaDownloader.Controls.VideoInfoControl
{
    /// <summary>
    /// The embedded player panel; it shows the PlayerControl of its view model.
    /// </summary>
    public partial class VideoInfoControl : UserControl
    {
        public VideoInfoControl()
        {
            InitializeComponent();
        }
    }
}
