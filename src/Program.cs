using System;
using System.Windows.Controls;
using Grace.DependencyInjection;
using Mediadl;
using Mediadl.Framework;
using Mediadl.Framework.Logging;
using Mediadl.Framework.Wpf;
using Mediadl.Framework.Wpf.Utilities;
using Mediadl.Logic;
using Mediadl.Logic.Localization;
using MediaDownloader.MainWindow;

namespace MediaDownloader
{
    /// <summary>
    /// Entry point. Warms up tooltips, then runs the app only if no other instance holds the named
    /// mutex.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Name of the mutex shared by all instances. Changing it lets a new build run alongside an
        /// older one.
        /// </summary>
        private const string MutexString = "DravevoYoutubeDownloaderRedesign2683ff29-e030-4225-afda-8f4772dd573e";

        /// <summary>
        /// WPF requires the entry thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // A failure of the app is logged; any other startup failure ends the process quietly.
            try
            {
                // The construction and display of the first tooltip is very slow at first time,
                // so we create one and closen it here before we start the actual app
                var toolTip = new ToolTip();
                // Opening and closing at once pays the first-tooltip cost here, before any window
                // is shown.
                toolTip.IsOpen = true;
                toolTip.IsOpen = false;

                // The callback runs only when this process gets the mutex. A second launch does
                // not start another App.
                SingleInstanceHelper<App>.TryExecute(MutexString, () =>
                {
                    try
                    {
                        // The saved (or system) language is set before App's services build any view.
                        Locator.Current.Locate<ILocalizationService>().TrySetSavedCulture();
                        // App comes from the container, so its dependencies are resolved here
                        // rather than built by hand.
                        Locator.Current.Locate<App>()
                            .Run();
                    }
                    catch (Exception e)
                    {
                        // Logged, and the process ends with a failure exit code.
                        new ConsoleLogger(nameof(Program)).Error("The program failed", e);
                        Environment.ExitCode = 1;
                    }
                });
            }
            catch
            {
                // suppress exception here.
            }
        }
    }
}
