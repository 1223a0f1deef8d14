// Stand-in for the update feed: the latest release listed in <data>/updates.json, as the feed XML the
// program reads (<update><version/><critical/></update>).
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ServiceHost
{
    public static partial class Endpoints
    {
        private record UpdateRelease(string Version, bool Critical);

        static partial void MapUpdates(WebApplication app, HostOptions options)
        {
            app.MapGet("update/feed.xml", () =>
            {
                var releases = JsonSerializer.Deserialize<UpdateRelease[]>(File.ReadAllText(Path.Combine(options.DataFolder, "updates.json")),
                    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                var latest = releases.MaxBy(r => Version.Parse(r.Version));
                var feed = new XElement("update", new XElement("version", latest.Version), new XElement("critical", latest.Critical));
                return Results.Content(feed.ToString(), "application/xml");
            });
        }
    }
}
