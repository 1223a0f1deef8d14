using System.Windows;

namespace MediaDownloader.Dialogs.ConvertDialog
{
    /// <summary>
    /// Interaction logic for ConvertDialog.xaml
    /// </summary>
    public partial class ConvertDialog
    {
        /// <summary>
        /// Window with no content of its own; only the generated markup is loaded.
        /// </summary>
        public ConvertDialog()
        {
            InitializeComponent();
        }
    }
}
