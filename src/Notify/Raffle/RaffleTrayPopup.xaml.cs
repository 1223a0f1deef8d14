/*
 * Code-behind of a tray popup that loads its XAML and runs the view model's MouseEnterCommand when
 * the mouse enters.
 */
using System.Windows.Input;

namespace MediaDownloader.Notify.Raffle
{
    public partial class RaffleTrayPopup
    {
        public RaffleTrayPopup()
        {
            InitializeComponent();
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            (DataContext as RaffleTrayViewModel)?.MouseEnterCommand.Execute(null);
        }
    }
}
