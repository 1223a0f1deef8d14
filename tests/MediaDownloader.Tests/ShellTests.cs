/*
 * Checks how ExceptionHandler and DownloadExceptionHandler turn an exception into a tray message
 * and a tracked exception, recorded through the fake Notify and Tracker. It also checks that every
 * resource name the views reference through x:Static is a public static property of the Resources
 * class. xUnit makes a new ShellTests instance for each test, so both recording lists start empty
 * each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mediadl.Framework.Logging;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.Notify;
using Mediadl.Logic.UrlChecker;
using MediaDownloader.Dialogs.ErrorDialog.Logic;
using MediaDownloader.Localization;
using Xunit;

namespace MediaDownloader.Tests
{
    // ExceptionHandler is built as Locator builds it, except that its WPF parts (view service,
    // dispatcher, error dialog factory) are null: the cases here never open the dialog.
    public class ShellTests
    {
        private readonly Notify _notify = new Notify();
        private readonly Tracker _tracker = new Tracker();

        /// <summary>
        /// Notify is handed over through a factory lambda.
        /// </summary>
        private ExceptionHandler CreateHandler() => new ExceptionHandler(null, null, null, () => _notify, _tracker, new ConsoleLoggerFactory());

        [Fact]
        public void DownloadErrorIsATrayMessageAndTracked()
        {
            // A download error shows its message in the tray and is tracked as not fatal.
            new DownloadExceptionHandler(CreateHandler()).HandleException(new InvalidOperationException("Link is gone"));

            Assert.Equal(new[] { "Link is gone" }, _notify.Messages);
            Assert.Equal(new bool?[] { false }, _tracker.Fatal);
        }

        [Theory]
        [InlineData(ExceptionType.Notification, false, NotificationMode.Default, TrackingMode.Default, true, false)]
        [InlineData(ExceptionType.NonCritical, false, NotificationMode.Default, TrackingMode.Default, false, false)]
        [InlineData(ExceptionType.Handled, true, NotificationMode.Notify, TrackingMode.DoNotTrack, true, null)]
        [InlineData(ExceptionType.Unhandled, false, NotificationMode.Silent, TrackingMode.Default, false, true)]
        [InlineData(ExceptionType.Unhandled, true, NotificationMode.Silent, TrackingMode.TrackException, false, false)]
        [InlineData(ExceptionType.Error, false, NotificationMode.OnlyDebug, TrackingMode.NotTrackException, false, null)]
        public void ModesDecideMessageAndTracking(ExceptionType type, bool isHandled, NotificationMode notificationMode, TrackingMode trackingMode,
            bool trayMessage, bool? trackedAsFatal)
        {
            CreateHandler().HandleException(new Exception("Failed"), type, isHandled, notificationMode, trackingMode);

            Assert.Equal(trayMessage ? new[] { "Failed" } : new string[0], _notify.Messages);
            // A null expectation means the exception must not be tracked at all.
            Assert.Equal(trackedAsFatal == null ? new bool?[0] : new[] { trackedAsFatal }, _tracker.Fatal);
        }

        // WPF's x:Static finds public static members only: a text a view names that is not one ends the
        // view's InitializeComponent, and the tray icon's ends the program at start.
        [Fact]
        public void EveryTextTheViewsNameIsPublic()
        {
            var root = AppContext.BaseDirectory;
            // Walks up from the test binaries to the folder holding the solution file, where the
            // src tree is.
            while (!File.Exists(Path.Combine(root, "MediaDownloader.sln")))
                root = Path.GetDirectoryName(root);
            // The capture group takes the member name after "Resources." for any XAML namespace
            // prefix, and Distinct keeps one of each.
            var names = Directory.EnumerateFiles(Path.Combine(root, "src"), "*.xaml", SearchOption.AllDirectories)
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"x:Static \w+:Resources\.(\w+)"))
                .Select(match => match.Groups[1].Value).Distinct().ToList();

            // The Resources class is looked up in the assembly that holds TranslationService.
            var resources = typeof(TranslationService).Assembly.GetType("MediaDownloader.Properties.Resources");

            Assert.NotEmpty(names);
            // GetProperty with Public and Static returns null for an internal property, which is
            // what fails the test.
            Assert.All(names, name => Assert.NotNull(resources.GetProperty(name, BindingFlags.Public | BindingFlags.Static)));
        }

        private class Notify : INotifyService
        {
            public List<string> Messages { get; } = new List<string>();
            public void Initialize() { }
            public void NotifyConvertibleLink(VideoUrlCheckResult checkResult) { }
            public void TrayMessagePopup(string message, int timeoutInSeconds = 0) => Messages.Add(message);
        }

        private class Tracker : IExceptionTracker
        {
            public List<bool?> Fatal { get; } = new List<bool?>();
            public void TrackException(Exception exception, bool isFatal = false) => Fatal.Add(isFatal);
        }
    }
}
