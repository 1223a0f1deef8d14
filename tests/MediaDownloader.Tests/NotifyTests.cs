/*
 * Covers the clipboard link watcher with a fake clipboard, URL checker and notify service. Against
 * the fixture server, it also covers the update checker, the periodic update check service and the
 * analytics tracker. ClipboardChecker is called step by step, and the list of notified links shows
 * which checks fired. The update tests wait on the UpdateFound event through a
 * TaskCompletionSource with a time limit. The analytics test finds its own event in the log that
 * the server writes under its storage folder, matched by a fresh random label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Mediadl.Analytics.Google;
using Mediadl.Analytics.Providers;
using Mediadl.Identification;
using Mediadl.Logic.ApplicationInfo;
using Mediadl.Logic.Clipboard;
using Mediadl.Logic.Network;
using Mediadl.Logic.Notify;
using Mediadl.Logic.Updater.Builders;
using Mediadl.Logic.Updater.Checkers;
using Mediadl.Logic.Updater.Models;
using Mediadl.Logic.UrlChecker;
using Mediadl.MediaSources.Enums;
using Mediadl.OperatingSystem.Registry;
using Mediadl.Settings.Enums;
using MediaDownloader.Localization;
using Xunit;

namespace MediaDownloader.Tests
{
    public class ClipboardCheckerTests
    {
        /// <summary>
        /// FakeUrlChecker accepts this link because it starts with the YouTube address prefix.
        /// </summary>
        private const string Link = "https://www.youtube.com/watch?v=abc";

        [Fact]
        public async Task NewConvertibleLinkNotifiesOnceAndAgainOnlyAfterOtherText()
        {
            var clipboard = new FakeClipboard { Text = Link };
            var notify = new FakeNotifyService();
            var checker = new ClipboardChecker(clipboard, new FakeUrlChecker(), notify);

            await checker.CheckClipboardAsync();
            // A second check of unchanged text must not notify again, so the checker has to
            // remember the text it last handled.
            await checker.CheckClipboardAsync();
            Assert.Equal(new[] { Link }, notify.Links);

            // Any other text in between, here text the URL checker rejects, makes the same link
            // count as new once it returns.
            clipboard.Text = "plain text";
            await checker.CheckClipboardAsync();
            clipboard.Text = Link;
            await checker.CheckClipboardAsync();
            Assert.Equal(new[] { Link, Link }, notify.Links);
        }

        [Fact]
        public async Task ClipboardHeldByAnotherProcessIsSkippedUntilItCanBeRead()
        {
            // While locked, ContainsText throws IOException, which the checker must absorb, since
            // the first await below would otherwise fail the test.
            var clipboard = new FakeClipboard { Text = Link, IsLocked = true };
            var notify = new FakeNotifyService();
            var checker = new ClipboardChecker(clipboard, new FakeUrlChecker(), notify);

            await checker.CheckClipboardAsync();
            clipboard.IsLocked = false;
            // After unlocking, the same link notifies exactly once, so the failed read must not
            // have recorded the text as handled.
            await checker.CheckClipboardAsync();

            Assert.Equal(new[] { Link }, notify.Links);
        }

        private class FakeClipboard : IClipboardProvider
        {
            public string Text { get; set; }
            public bool IsLocked { get; set; }
            /// <summary>
            /// Any non-null Text counts as text, including an empty string.
            /// </summary>
            public bool ContainsText() => IsLocked ? throw new IOException("clipboard busy") : Text != null;
            public string GetText() => Text;
        }

        private class FakeUrlChecker : IVideoUrlChecker
        {
            /// <summary>
            /// Only links under the YouTube prefix get a result, as a video with no media info; any
            /// other text gives null.
            /// </summary>
            public Task<VideoUrlCheckResult> CheckUrlAsync(string url) => Task.FromResult(url.StartsWith("https://www.youtube.com/")
                ? new VideoUrlCheckResult(url, MediaSourceHostType.Youtube, MediaSourceUrlCheckResult.Video, null)
                : null);
        }

        private class FakeNotifyService : INotifyService
        {
            public List<string> Links { get; } = new List<string>();
            /// <summary>
            /// OriginUrl is the url that was passed to CheckUrlAsync, so the list shows which
            /// clipboard texts were notified.
            /// </summary>
            public void NotifyConvertibleLink(VideoUrlCheckResult checkResult) => Links.Add(checkResult.OriginUrl);
            public void Initialize() { }
            public void TrayMessagePopup(string message, int timeoutInSeconds = 0) { }
        }
    }

    [Collection(ServiceHostCollection.Name)]
    public class UpdateAndAnalyticsTests
    {
        private readonly ServiceHostFixture _host;

        public UpdateAndAnalyticsTests(ServiceHostFixture host)
        {
            _host = host;
        }

        // ServiceHost's data/updates.json lists 0.9.0.0 and the critical 1.0.0.0.
        private UpdateChecker CreateUpdateChecker(string appVersion) => new UpdateChecker(new WebClientProvider(_host.CreateSettings()),
            new UpdateInfoBuilder(new Mediadl.Logic.XmlParser.XmlParser(), new VersionInfoBuilder()), new UpdateNeededChecker(new AppVersion(appVersion)));

        [Fact]
        public async Task UpdateCheckServiceFindsTheNewerCriticalVersion()
        {
            // TrySetResult ignores later events, so a second UpdateFound cannot throw inside the
            // handler.
            var found = new TaskCompletionSource<UpdateEventArgs>();
            // The interval is six hours, so the update that arrives within the ten-second wait
            // below must come from a check made soon after the service starts, not from a later
            // tick.
            using (var service = new UpdateCheckService(TimeSpan.FromHours(6), CreateUpdateChecker("0.9.0.0"), _host.CreateSettings()))
            {
                service.UpdateFound += (s, e) => found.TrySetResult(e);
                // WaitAsync throws TimeoutException if no update arrives in ten seconds.
                var update = await found.Task.WaitAsync(TimeSpan.FromSeconds(10));

                Assert.True(update.IsCritical);
                Assert.Equal(new Version(1, 0, 0, 0), update.UpdateInfo.Version);
            }
        }

        [Fact]
        public async Task NoUpdateCheckWhileTheSavedModeIsNever()
        {
            var settings = _host.CreateSettings();
            // The service gets this same settings object, so the later change below is visible to
            // it.
            settings.AppSettings.Common.UpdateMode = UpdateModeEnum.Never;
            var found = new TaskCompletionSource<UpdateEventArgs>();
            // With a 50 ms interval, about ten checks fall within the 500 ms wait, and all must be
            // skipped while the mode is Never.
            using (var service = new UpdateCheckService(TimeSpan.FromMilliseconds(50), CreateUpdateChecker("0.9.0.0"), settings))
            {
                service.UpdateFound += (s, e) => found.TrySetResult(e);
                await Task.Delay(500);
                Assert.False(found.Task.IsCompleted);

                // Switching to Manual on the shared settings must let a later tick find the
                // update, so the mode is read at each check rather than only at start.
                settings.AppSettings.Common.UpdateMode = UpdateModeEnum.Manual;
                await found.Task.WaitAsync(TimeSpan.FromSeconds(10));
            }
        }

        [Fact]
        public async Task NoUpdateWhenTheAppIsNotOlderThanTheFeed()
        {
            // An app already at the feed's newest version gets null from CheckAsync, not an
            // UpdateInfo.
            Assert.Null(await CreateUpdateChecker("1.0.0.0").CheckAsync());
        }

        [Fact]
        public async Task AnalyticsEventReachesServiceHost()
        {
            var settings = _host.CreateSettings();
            var webClientProvider = new WebClientProvider(settings);
            var appInfo = new ApplicationInfoProvider();
            // The one ApplicationInfoProvider fills two constructor parameters.
            var payloadBuilder = new GooglePayloadBuilder(new ClientIdProvider(new RegistryAppSettingsProvider(new RegistryProvider())),
                appInfo, appInfo, new TranslationService());
            var tracker = new GoogleAnalyticsTracker(payloadBuilder, new GoogleAnalyticsApi(webClientProvider));
            // The "N" format gives 32 hex digits without dashes, unique to this run, so the log
            // line can be found even when the log holds other events.
            var label = Guid.NewGuid().ToString("N");

            await tracker.SendEventAsync("error", "Not found", label);

            // Single throws if no line, or more than one line, holds the label.
            var line = File.ReadLines(Path.Combine(_host.StorageFolder, "analytics", "events.log")).Single(l => l.Contains(label));
            // Each log line is JSON holding the request path and the payload fields: hit type t,
            // category ec, action ea and app name an.
            Assert.Contains("\"path\":\"analytics/google/collect\"", line);
            Assert.Contains("\"t\":\"event\"", line);
            Assert.Contains("\"ec\":\"error\"", line);
            Assert.Contains("\"ea\":\"Not found\"", line);
            Assert.Contains("\"an\":\"Media Downloader\"", line);
        }

        /// <summary>
        /// Gives UpdateNeededChecker a fixed app version parsed from the test's string.
        /// </summary>
        private class AppVersion : IAppVersionProvider
        {
            private readonly Version _version;
            public AppVersion(string version) { _version = Version.Parse(version); }
            public Version GetAppVersion() => _version;
        }
    }
}
