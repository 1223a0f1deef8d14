using System.Windows;
using System.Windows.Controls;
using Grace.DependencyInjection.Attributes;
using GraceVeryWeak;
using MahApps.Metro.Controls;
using Mediadl;
using Mediadl.Framework.Guards;
using MediaDownloader.Code.Home;
using MediaDownloader.Providers;
using MediaDownloader.Settings;
using MediaDownloader.Settings.Popup;
using Mp3_youtube.Common;
using Mp3_youtube.Framework;
using Mp3_youtube.Navigation;
using Mp3_youtube.Threading;
using PropertyChanged;
using MessageBox = System.Windows.MessageBox;

namespace MediaDownloader.MainWindow
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Window whose only content is the frame named _frame, declared in the XAML, which hosts
        /// the app's pages.
        /// </summary>
        public MainWindow()
        {
            // Builds the frame from the XAML. It is null until this call.
            InitializeComponent();
        }
    }
}
