/*
 * The only state is the settings' token dictionary. Token reads it on every access, and SaveToken
 * writes it and saves the settings at once, so instances for the same drive key see one another's
 * sign-in. An upload forgets the token on a 401 reply, and sign-out forgets it whatever the drive
 * answers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Mediadl.Cloud.Exceptions;
using Mediadl.Logic.Network;
using Mediadl.Settings;
using Newtonsoft.Json.Linq;

namespace Mediadl.Cloud
{
    /// <summary>
    /// A drive's API under clouds/{drive}/ of the service base address: sign-in grants a bearer token,
    /// kept in the cloud settings, that upload and sign-out present.
    /// </summary>
    public abstract class CloudStorageApiClientBase : ICloudStorageApiClient
    {
        /// <summary>
        /// One HttpClient is shared by every drive client so connections are reused, which leaves
        /// Dispose nothing to release.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly string _drive;
        private readonly string _defaultFolder;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IWebClientProvider _webClientProvider;

        protected CloudStorageApiClientBase(string drive, string defaultFolder, IAppSettingsProvider appSettingsProvider)
        {
            _drive = drive;
            _defaultFolder = defaultFolder;
            _appSettingsProvider = appSettingsProvider;
            _webClientProvider = new WebClientProvider(appSettingsProvider);
        }

        private string Token => _appSettingsProvider.AppSettings.Cloud.Tokens.TryGetValue(_drive, out var token) ? token : null;

        public bool IsAuthenticated => Token != null;

        public async Task AuthAsync(CancellationToken cancellationToken)
        {
            // The token request posts no body and no Authorization header. A non-success status
            // throws HttpRequestException, not CloudAuthenticateException.
            using var response = await HttpClient.PostAsync(GetUri("token"), null, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            // A reply without an access_token field casts to null, which the next line turns into
            // CloudAuthenticateException.
            var token = (string)JObject.Parse(await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false))["access_token"];
            SaveToken(token ?? throw new CloudAuthenticateException());
        }

        public Task<bool> CheckIsCredentialSavedAsync() => Task.FromResult(IsAuthenticated);

        public async Task SignOutAsync()
        {
            if (!IsAuthenticated)
                return;
            try
            {
                // The drive's answer changes nothing: the token is forgotten here either way.
                (await SendAsync(HttpMethod.Post, "revoke", null, CancellationToken.None).ConfigureAwait(false)).Dispose();
            }
            finally
            {
                // Runs even when the revoke call throws, and that exception still propagates after
                // the token is removed.
                SaveToken(null);
            }
        }

        public async Task UploadFileAsync(string filePath, string folderName, CancellationToken cancellationToken)
        {
            // A missing file throws here, before any request is made. The stream stays open until
            // the response is disposed at the end of the method.
            using var stream = File.OpenRead(filePath);
            // Example: with folderName null, the default folder "Media Downloader" and the file
            // C:\x\my song.mp3, the path is files/Media%20Downloader/my%20song.mp3 under
            // clouds/{drive}/.
            var path = $"files/{Uri.EscapeDataString(folderName ?? _defaultFolder)}/{Uri.EscapeDataString(Path.GetFileName(filePath))}";
            using var response = await SendAsync(HttpMethod.Put, path, new StreamContent(stream), cancellationToken).ConfigureAwait(false);
            // Checked before EnsureSuccessStatusCode so that a 401 becomes
            // CloudAuthenticateException; any other failure status throws HttpRequestException.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The drive refused the saved token: forget it so the next upload signs in again.
                SaveToken(null);
                throw new CloudAuthenticateException();
            }
            response.EnsureSuccessStatusCode();
        }

        public void Dispose()
        {
        }

        private Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, HttpContent content, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(method, GetUri(path)) { Content = content };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
            return HttpClient.SendAsync(request, cancellationToken);
        }

        private Uri GetUri(string path) => _webClientProvider.GetServiceUri($"clouds/{_drive}/{path}");

        /// <summary>
        /// Null removes the drive's entry and any other value replaces it; the settings are saved
        /// on every change.
        /// </summary>
        private void SaveToken(string token)
        {
            var tokens = _appSettingsProvider.AppSettings.Cloud.Tokens;
            if (token == null)
                tokens.Remove(_drive);
            else
                tokens[_drive] = token;
            _appSettingsProvider.Save();
        }
    }
}
