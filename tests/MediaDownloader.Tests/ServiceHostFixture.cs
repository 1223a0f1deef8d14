/*
 * Starts one in-process ASP.NET Core server for every test class in the ServiceHost collection,
 * and stops it when xUnit disposes the fixture. xUnit builds the fixture once per collection and
 * runs that collection's tests one after another, so they share the server but never use it at the
 * same time. Tests read BaseAddress and StorageFolder, and call CreateSettings for their own
 * settings aimed at the server. TestFolder gives each caller a new, empty folder under the system
 * temp path.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Mediadl.Settings;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace MediaDownloader.Tests
{
    /// <summary>
    /// The stand-in server on a free loopback port, serving the media of data/media.
    /// </summary>
    public sealed class ServiceHostFixture : IDisposable
    {
        private readonly WebApplication _app;

        public ServiceHostFixture()
        {
            // Port 0 lets the operating system choose a free loopback port. The port is read and
            // then released so the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseAddress = $"http://127.0.0.1:{port}/";
            StorageFolder = TestFolder.Create();
            // The media folder is found beside the test binaries. A search page size of 2 is what
            // the search paging test counts on, and the URL is passed without its trailing slash.
            _app = ServiceHost.Program.Create(new[]
            {
                "--media", Path.Combine(AppContext.BaseDirectory, "data", "media"),
                "--storage", StorageFolder,
                "--searchPageSize", "2",
                "--urls", BaseAddress.TrimEnd('/'),
                "--Logging:LogLevel:Default", "Warning"
            });
            // Blocks until the server listens, so the first test's request finds it running.
            _app.StartAsync().GetAwaiter().GetResult();
        }

        public string BaseAddress { get; }

        /// <summary>
        /// Folder the server writes to, where the analytics test reads analytics/events.log.
        /// </summary>
        public string StorageFolder { get; }

        /// <summary>
        /// Settings in a new folder, pointing the program's outside services at this server.
        /// </summary>
        public AppSettingsProvider CreateSettings()
        {
            // Each call makes new settings and download folders, so one test's saved settings or
            // files never reach another's.
            var settings = new AppSettingsProvider(Path.Combine(TestFolder.Create(), "settings.json"));
            settings.AppSettings.Common.ServiceBaseAddress = BaseAddress;
            settings.AppSettings.Download.DownloadPath = TestFolder.Create();
            return settings;
        }

        public void Dispose() => _app.StopAsync().GetAwaiter().GetResult();
    }

    [CollectionDefinition(Name)]
    public class ServiceHostCollection : ICollectionFixture<ServiceHostFixture>
    {
        public const string Name = "ServiceHost";
    }

    public static class TestFolder
    {
        public static string Create()
        {
            // A new GUID folder under temp for each call. Callers can rely on it being empty.
            var path = Path.Combine(Path.GetTempPath(), "mediadl-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
