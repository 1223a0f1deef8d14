// Stands in for the media hosts (YouTube, Vimeo, Dailymotion, SoundCloud, Instagram, Facebook, TikTok): search, playlists,
// channels, media info, media files and previews, all computed from the media folder (--media); README.md, "ServiceHost", tells the ids.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ServiceHost
{
    public static partial class Endpoints
    {
        static partial void MapMedia(WebApplication app, HostOptions options)
        {
            var library = new Lazy<MediaLibrary>(() => new MediaLibrary(options.MediaFolder));
            var pageSize = int.TryParse(app.Configuration["searchPageSize"], out var size) ? size : 10;
            string Base(HttpRequest r) => $"{r.Scheme}://{r.Host}{r.PathBase}/";
            string Preview(HttpRequest r, string host, MediaItem item) =>
                $"{Base(r)}media/{host}/{Uri.EscapeDataString(item.Id(host))}/preview";
            object Track(HttpRequest r, MediaItem i) => new
            {
                id = i.Id("youtube"), title = i.Title, uploader = i.Uploader, duration = i.Duration.TotalSeconds,
                url = i.Link("youtube"), thumbnail = Preview(r, "youtube", i)
            };

            // Unlike YouTube, which ranks results by relevance, this search keeps the library's
            // path order and only requires every space-separated query word to appear, ignoring
            // case, in the title, the uploader or the path without extension; the continuation
            // token is just the next start index as text.
            app.MapGet("media/youtube/search", (HttpRequest r, string q, string continuation) =>
            {
                var words = (q ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var hits = library.Value.Items.Where(i => i.Readable && words.All(w =>
                    $"{i.Title} {i.Uploader} {Path.ChangeExtension(i.Path, null)}".Contains(w, StringComparison.OrdinalIgnoreCase))).ToList();
                var start = int.TryParse(continuation, out var s) ? s : 0;
                return Results.Json(new
                {
                    items = hits.Skip(start).Take(pageSize).Select(i => Track(r, i)),
                    continuation = start + pageSize < hits.Count ? (start + pageSize).ToString() : null
                });
            });
            app.MapGet("media/youtube/{id}/playlist", (HttpRequest r, string id) =>
                library.Value.Playlists.FirstOrDefault(p => p.Id == id) is { } p
                    ? Results.Json(new { title = p.Name, count = p.Items.Count, tracks = p.Items.Where(i => i.Readable).Select(i => Track(r, i)) })
                    : Results.NotFound());
            app.MapGet("media/youtube/{id}/channel", (string id) =>
            {
                // Channels here are the top-level media folders: the id is "UC" plus 22 characters
                // of the folder name's hash, and a handle matches the folder name's slug, whereas
                // YouTube assigns channel ids and owners choose their handles.
                var channel = library.Value.Playlists.Select(p => p.Channel).FirstOrDefault(c =>
                    id == "UC" + MediaLibrary.Base64(c, 22) || string.Equals(id.TrimStart('@'), MediaLibrary.Slug(c), StringComparison.OrdinalIgnoreCase));
                return channel == null ? Results.NotFound() : Results.Json(new
                {
                    title = channel,
                    playlists = library.Value.Playlists.Where(p => p.Channel == channel).Select(p => "https://www.youtube.com/playlist?list=" + p.Id)
                });
            });
            app.MapGet("media/{host}/{id}/info", (HttpRequest r, string host, string id) =>
                library.Value.Find(host, id) is { } i
                    ? Results.Json(new { title = i.Title, uploader = i.Uploader, duration = i.Duration.TotalSeconds, preview = Preview(r, host, i), url = i.Link(host) })
                    : Results.NotFound());
            app.MapGet("media/{host}/{id}/redirect", (string host, string id) =>
                library.Value.Find("youtube", id) is { } i && i.Link(host) is { } link ? Results.Text(link) : Results.NotFound());
            // An item without an embedded cover picture gets the same fixed preview.png, where the
            // real hosts give each item its own thumbnail.
            app.MapGet("media/{host}/{id}/preview", (string host, string id) =>
            {
                if (library.Value.Find(host, id) is not { } item)
                    return Results.NotFound();
                using var file = item.Open();
                var picture = file?.Tag.Pictures.FirstOrDefault();
                return picture != null
                    ? Results.Bytes(picture.Data.Data, picture.MimeType)
                    : Results.File(Path.Combine(options.DataFolder, "preview.png"), "image/png");
            });
            // The media comes from the local file, run through ffmpeg when its extension differs
            // from the wanted format, rather than from streams stored by a host.
            app.MapGet("media/{host}/{id}/file", (string host, string id, string format) =>
            {
                if (library.Value.Find(host, id) is not { } item || !FileFormats.TryGetValue(format ?? "", out var target))
                    return Results.NotFound();
                return Results.File(Convert(item, target.Extension, options.StorageFolder),
                    target.ContentType, enableRangeProcessing: true);
            });
        }

        private static readonly Dictionary<string, (string Extension, string ContentType)> FileFormats = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Mp3"] = (".mp3", "audio/mpeg"), ["Audio"] = (".m4a", "audio/mp4"), ["VideoMp4"] = (".mp4", "video/mp4")
        };

        // A file already of the wanted kind is served as is; any other is converted once by ffmpeg into the storage folder.
        private static string Convert(MediaItem item, string extension, string storageFolder)
        {
            if (string.Equals(Path.GetExtension(item.FullPath), extension, StringComparison.OrdinalIgnoreCase))
                return item.FullPath;
            lock (FileFormats)
            {
                var folder = Directory.CreateDirectory(Path.Combine(storageFolder, "media-cache")).FullName;
                var target = Path.Combine(folder, System.Convert.ToHexString(MediaLibrary.Hash(item.FullPath)) + extension);
                if (File.Exists(target))
                    return target;
                // A video of a sound-only file shows a still picture.
                var arguments = extension != ".mp4" ? "-i \"{0}\" -vn \"{1}\""
                    : item.HasVideo ? "-i \"{0}\" -pix_fmt yuv420p -c:a aac \"{1}\""
                    : "-f lavfi -i color=c=black:s=320x180:r=25 -i \"{0}\" -map 0:v -map 1:a -shortest -fflags +shortest -max_interleave_delta 100M -pix_fmt yuv420p -c:a aac \"{1}\"";
                var temp = Path.Combine(folder, "converting" + extension);
                using (var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-y -loglevel error " + string.Format(arguments, item.FullPath, temp))
                           { RedirectStandardError = true }))
                {
                    var error = ffmpeg.StandardError.ReadToEnd();
                    ffmpeg.WaitForExit();
                    if (ffmpeg.ExitCode != 0)
                        throw new InvalidOperationException("ffmpeg: " + error);
                }
                File.Move(temp, target);
                return target;
            }
        }
    }

    internal sealed class MediaItem
    {
        public string Path, FullPath, Channel, Title, Uploader;
        public TimeSpan Duration;
        public bool Readable, HasVideo;

        // Null when TagLib cannot read the file (counted in its playlist, listed nowhere).
        public TagLib.File Open()
        {
            try { return TagLib.File.Create(FullPath); }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Ids are not issued by a host as on the real services but derived from the file's
        /// relative path (a SHA-1 hash, or for SoundCloud slugs of the folder and file name), so
        /// the same file keeps the same id across restarts.
        /// </summary>
        public string Id(string host) => host switch
        {
            "youtube" or "instagram" => MediaLibrary.Base64(Path, 11),
            "vimeo" or "facebook" or "tiktok" => MediaLibrary.Hash(Path).Take(6).Aggregate(0UL, (n, b) => n << 8 | b).ToString(),
            "dailymotion" => "x" + System.Convert.ToHexString(MediaLibrary.Hash(Path), 0, 6).ToLowerInvariant(),
            "soundcloud" => MediaLibrary.Slug(Channel ?? "media") + "/" + MediaLibrary.Slug(System.IO.Path.GetFileNameWithoutExtension(Path)),
            _ => null
        };

        public string Link(string host) => Id(host) is { } id ? host switch
        {
            "youtube" => "https://www.youtube.com/watch?v=" + id,
            "vimeo" => "https://vimeo.com/" + id,
            "dailymotion" => "https://www.dailymotion.com/video/" + id,
            "soundcloud" => "https://soundcloud.com/" + id,
            "instagram" => $"https://www.instagram.com/p/{id}/",
            "facebook" => "https://www.facebook.com/watch/?v=" + id,
            _ => $"https://www.tiktok.com/@{MediaLibrary.Slug(Channel ?? "media")}/video/{id}"
        } : null;
    }

    internal sealed record MediaPlaylist(string Id, string Name, string Channel, List<MediaItem> Items);

    internal sealed class MediaLibrary
    {
        private static readonly string[] Extensions = { ".mp3", ".m4a", ".mp4", ".webm", ".ogg", ".opus", ".wav", ".flac" };

        public MediaLibrary(string folder)
        {
            Items = (Directory.Exists(folder) ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories) : Enumerable.Empty<string>())
                .Where(f => Extensions.Contains(System.IO.Path.GetExtension(f).ToLowerInvariant()))
                .Select(f => System.IO.Path.GetRelativePath(folder, f).Replace('\\', '/'))
                .OrderBy(p => p, StringComparer.Ordinal)
                .Select(p => Read(folder, p))
                .ToList();
            Playlists = Items.Where(i => i.Channel != null)
                .GroupBy(i => System.IO.Path.GetDirectoryName(i.Path).Replace('\\', '/'))
                .Select(g => new MediaPlaylist("PL" + Base64(g.Key, 16), System.IO.Path.GetFileName(g.Key), g.First().Channel, g.ToList()))
                .ToList();
        }

        public List<MediaItem> Items { get; }
        public List<MediaPlaylist> Playlists { get; }

        public MediaItem Find(string host, string id)
        {
            id = Uri.UnescapeDataString(id);
            return Items.FirstOrDefault(i => i.Readable && i.Id(host.ToLowerInvariant()) == id);
        }

        private static MediaItem Read(string folder, string path)
        {
            var slash = path.IndexOf('/');
            var item = new MediaItem { Path = path, FullPath = System.IO.Path.Combine(folder, path), Channel = slash > 0 ? path[..slash] : null };
            using var file = item.Open();
            item.Readable = file != null;
            item.Title = string.IsNullOrWhiteSpace(file?.Tag.Title) ? System.IO.Path.GetFileNameWithoutExtension(path) : file.Tag.Title;
            item.Uploader = file?.Tag.FirstPerformer ?? item.Channel ?? "";
            item.Duration = file?.Properties.Duration ?? TimeSpan.Zero;
            item.HasVideo = file?.Properties.MediaTypes.HasFlag(TagLib.MediaTypes.Video) == true;
            return item;
        }

        public static byte[] Hash(string key) => SHA1.HashData(Encoding.UTF8.GetBytes(key));

        public static string Base64(string key, int length) =>
            System.Convert.ToBase64String(Hash(key)).Replace('+', '-').Replace('/', '_')[..length];

        public static string Slug(string name) => Regex.Replace(name.ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
    }
}
