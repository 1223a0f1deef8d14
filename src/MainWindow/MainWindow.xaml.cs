/*
 * Defines the main window as a MetroWindow whose content is built from its XAML markup when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using Grace.DependencyInjection.Attributes;
using MahApps.Metro.Controls;
using Mediadl;
using MessageBox = System.Windows.MessageBox;

namespace MediaDownloader.MainWindow
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            // Named elements from the markup exist only after this call.
            InitializeComponent();
        }
    }
}
