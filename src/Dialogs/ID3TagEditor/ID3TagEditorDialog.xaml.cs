using MahApps.Metro.Controls;

namespace MediaDownloader.Dialogs.ID3TagEditor
{
    /// <summary>
    /// The modal tag editor dialog.
    /// </summary>
    public partial class ID3TagEditorDialog : MetroWindow
    {
        public ID3TagEditorDialog()
        {
            InitializeComponent();
        }
    }
}
