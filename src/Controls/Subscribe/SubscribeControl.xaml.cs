using System.Windows.Controls;

namespace MediaDownloader.Controls.Subscribe
{
    /// <summary>
    /// Interaction logic for SubscribeControl.xaml
    /// </summary>
    public partial class SubscribeControl : UserControl
    {
        /// <summary>
        /// The code-behind only loads the XAML. The control holds no logic.
        /// </summary>
        public SubscribeControl()
        {
            InitializeComponent();
        }
    }
}
