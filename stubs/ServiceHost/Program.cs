// Stand-in for every outside server the program talks to (media hosts, licence server, billing,
// analytics, cloud drives, update feed), on one base address. It does the real work from its input,
// the media files of the folder given at start (--media) and its data files (--data).
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ServiceHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = Create(args);
            if (!app.Urls.Any())
                app.Urls.Add("http://127.0.0.1:5080");
            app.Run();
        }

        /// <summary>
        /// Builds the host; arguments: --media &lt;folder&gt; --data &lt;folder&gt; --storage &lt;folder&gt; --urls &lt;url&gt;.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var config = builder.Configuration;
            var options = new HostOptions(
                Path.GetFullPath(config["media"] ?? "media"),
                Path.GetFullPath(config["data"] ?? Path.Combine(AppContext.BaseDirectory, "data")),
                Path.GetFullPath(config["storage"] ?? Path.Combine(Path.GetTempPath(), "servicehost-storage")));
            var app = builder.Build();
            return app;
        }
    }

    public record HostOptions(string MediaFolder, string DataFolder, string StorageFolder);
}
