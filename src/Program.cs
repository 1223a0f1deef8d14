using System;
using System.Windows.Controls;
using Grace.DependencyInjection;
using Mediadl;
using Mediadl.Framework;
using Mediadl.Framework.Guards;
using Mediadl.Framework.Wpf;
using Mediadl.Framework.Wpf.Utilities;
using Mediadl.Localization;
using Mediadl.Logic;
using Mediadl.Logic.Features.Analytics;
using Mediadl.Logic.Features.Localization;
using Mediadl.Logic.Features.Settings;
using Mediadl.Logic.Framework.Wpf;
using Mediadl.Logic.Preinstalled.Shareware;
using Mediadl.Logic.Resources;
using MediaDownloader.Code;
using MediaDownloader.Code.Common;
using MediaDownloader.Code.Framework;
using MediaDownloader.Framework.Composition;
using MediaDownloader.JsonStorage;
using MediaDownloader.MainWindow;
using MediaDownloader.MediaDownloadRedesign;
using MediaDownloader.Modes.Shareware;
using MediaDownloader.MyMedia;
using MediaDownloader.Providers;
using MediaDownloader.Search;
using MediaDownloader.Uri;
using MediaDownloader.Youtube;
using MediaDownloader.Youtube.Common;
using MediaDownloader.YoutubeDL;
using MediaDownloader.YoutubeDL.Rules;
using MediaSources.TikTok;
using Mp3_youtube.Amplitude;
using Mp3_youtube.Analytics;
using Mp3_youtube.Applications;
using Mp3_youtube.Branding;
using Mp3_youtube.Common;
using Mp3_youtube.Framework;
using Mp3_youtube.Framework.Wpf;
using Mp3_youtube.Languages;
using Mp3_youtube.Localization;
using Mp3_youtube.Paddle;
using Mp3_youtube.Recommendations;
using Mp3_youtube.Registration;
using Mp3_youtube.Transitions;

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
            // Any startup failure ends the process quietly, with no dialog or log.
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
                        // App comes from the container, so its dependencies are resolved here
                        // rather than built by hand.
                        Locator.Current.Locate<App>()
                            .Run();
                    }
                    catch
                    {
                        // suppress exception here.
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
