// Stand-in for the analytics services (Google Analytics collect, Amplitude identify): accepts each hit,
// logs it and appends it as one JSON line to <storage>/analytics/events.log.
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace ServiceHost
{
    public static partial class Endpoints
    {
        private static readonly object AnalyticsLogLock = new();

        static partial void MapAnalytics(WebApplication app, HostOptions options)
        {
            var logPath = Path.Combine(options.StorageFolder, "analytics", "events.log");
            foreach (var path in new[] { "analytics/google/collect", "analytics/amplitude/identify" })
            {
                // Only POST is mapped and an empty 200 returned; the real Google Analytics collect
                // endpoint also takes GET hits and answers with a one-pixel GIF.
                app.MapPost(path, async (HttpRequest request) =>
                {
                    var form = await request.ReadFormAsync();
                    var line = JsonSerializer.Serialize(new { path, fields = form.ToDictionary(f => f.Key, f => f.Value.ToString()) });
                    app.Logger.LogInformation("Analytics hit {Hit}", line);
                    lock (AnalyticsLogLock)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(logPath));
                        File.AppendAllText(logPath, line + "\n");
                    }
                    return Results.Ok();
                });
            }
        }
    }
}
