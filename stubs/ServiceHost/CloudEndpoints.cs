// Stand-in for the cloud drives (OneDrive, Dropbox, Google Drive): sign-in grants a token, upload stores
// the file under <storage>/clouds/<drive>/<folder>/, sign-out revokes the token.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace ServiceHost
{
    public static partial class Endpoints
    {
        private static readonly string[] CloudDrives = { "onedrive", "dropbox", "googledrive" };

        static partial void MapClouds(WebApplication app, HostOptions options)
        {
            // Valid tokens are files, so they outlive a restart of the host like a drive's do.
            string TokenPath(string drive, string token) => Path.Combine(options.StorageFolder, "clouds", ".tokens", drive, Path.GetFileName(token));

            string BearerToken(HttpRequest request)
            {
                var value = request.Headers.Authorization.ToString();
                return value.StartsWith("Bearer ", StringComparison.Ordinal) ? value.Substring(7).Trim() : null;
            }

            bool IsSignedIn(string drive, HttpRequest request) =>
                BearerToken(request) is { Length: > 0 } token && File.Exists(TokenPath(drive, token));

            // Grants a token to any POST without checking credentials or an authorization code,
            // unlike the real drives' OAuth endpoints, and these tokens never expire.
            app.MapPost("clouds/{drive}/token", (string drive) =>
            {
                if (!CloudDrives.Contains(drive))
                    return Results.NotFound();
                var token = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Path.GetDirectoryName(TokenPath(drive, token)));
                File.WriteAllText(TokenPath(drive, token), DateTime.UtcNow.ToString("O"));
                return Results.Json(new { access_token = token, token_type = "bearer" });
            });

            app.MapPost("clouds/{drive}/revoke", (string drive, HttpRequest request) =>
            {
                if (!CloudDrives.Contains(drive) || !IsSignedIn(drive, request))
                    return Results.Unauthorized();
                File.Delete(TokenPath(drive, BearerToken(request)));
                return Results.NoContent();
            });

            app.MapPut("clouds/{drive}/files/{folder}/{name}", async (string drive, string folder, string name, HttpRequest request) =>
            {
                if (!CloudDrives.Contains(drive) || !IsSignedIn(drive, request))
                    return Results.Unauthorized();
                // A media file may pass the server's default request limit (30 MB), which a drive has not.
                request.HttpContext.Features.Get<IHttpMaxRequestBodySizeFeature>().MaxRequestBodySize = null;
                var directory = Path.Combine(options.StorageFolder, "clouds", drive, Path.GetFileName(folder));
                Directory.CreateDirectory(directory);
                var path = Path.Combine(directory, Path.GetFileName(name));
                await using (var file = File.Create(path))
                    await request.Body.CopyToAsync(file);
                // Returns only name and size, far less than the file metadata the real drives'
                // upload calls return.
                return Results.Json(new { name = Path.GetFileName(path), size = new FileInfo(path).Length });
            });
        }
    }
}
