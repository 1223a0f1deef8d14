// Stand-in for every outside server the program talks to (media hosts, licence server, billing,
// analytics, cloud drives, update feed), on one base address. It does the real work from its input,
// the media files of the folder given at start (--media) and its data files (--data).
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace ServiceHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// Builds the host; arguments: --media &lt;folder&gt; --data &lt;folder&gt; --storage &lt;folder&gt; --urls &lt;url&gt;.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var config = builder.Configuration;
            if (config["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var options = new HostOptions(
                Path.GetFullPath(config["media"] ?? "media"),
                Path.GetFullPath(config["data"] ?? Path.Combine(AppContext.BaseDirectory, "data")),
                Path.GetFullPath(config["storage"] ?? Path.Combine(Path.GetTempPath(), "servicehost-storage")));
            var app = builder.Build();
            Endpoints.Map(app, options);
            return app;
        }
    }

    /// <summary>
    /// Each service's endpoints are mapped by its own file (a part of this class).
    /// </summary>
    public static partial class Endpoints
    {
        public static void Map(WebApplication app, HostOptions options)
        {
            MapMedia(app, options);
            MapLicensing(app, options);
            MapAnalytics(app, options);
            MapUpdates(app, options);
            MapClouds(app, options);
            // Pages of the program's site that the program opens in the browser: <data>/pages/<path>.html.
            app.MapFallback(context =>
            {
                var file = Path.Combine(options.DataFolder, "pages", context.Request.Path.Value.Trim('/') + ".html");
                context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                context.Response.ContentType = "text/html";
                return File.Exists(file) ? context.Response.SendFileAsync(file) : System.Threading.Tasks.Task.CompletedTask;
            });
        }

        static partial void MapMedia(WebApplication app, HostOptions options);
        static partial void MapLicensing(WebApplication app, HostOptions options);
        static partial void MapAnalytics(WebApplication app, HostOptions options);
        static partial void MapUpdates(WebApplication app, HostOptions options);
        static partial void MapClouds(WebApplication app, HostOptions options);
    }

    public record HostOptions(string MediaFolder, string DataFolder, string StorageFolder);
}
