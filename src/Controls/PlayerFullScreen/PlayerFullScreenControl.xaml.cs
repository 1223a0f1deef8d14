/*
 * Code-behind that only loads the control's XAML markup through InitializeComponent when
 * constructed.
 */
using System.Windows;

namespace MediaDownloader.Controls.PlayerFullScreen
{
    public partial class PlayerFullScreenControl
    {
        public PlayerFullScreenControl()
        {
            InitializeComponent();
        }
    }
}
