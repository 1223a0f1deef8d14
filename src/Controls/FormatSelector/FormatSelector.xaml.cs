using System.Windows.Controls;

namespace MediaDownloader.Controls.FormatSelector
{
    /// <summary>
    /// Interaction logic for FormatSelector.xaml
    /// </summary>
    public partial class FormatSelector : UserControl
    {
        /// <summary>
        /// All behaviour is in the XAML and FormatSelectorViewModel.
        /// </summary>
        public FormatSelector()
        {
            InitializeComponent();
        }
    }
}
