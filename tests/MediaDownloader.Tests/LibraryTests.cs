using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Mediadl.Cloud.Exceptions;
using Mediadl.Cloud.GoogleDrive;
using Mediadl.Common;
using Mediadl.ID3Tags;
using Mediadl.ID3Tags.Models;
using Mediadl.ID3Tags.PreviewDownloader;
using Mediadl.OperatingSystem.Registry;
using Xunit;

namespace MediaDownloader.Tests
{
    [Collection(ServiceHostCollection.Name)]
    public class LibraryTests
    {
        private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
        private readonly ServiceHostFixture _host;

        public LibraryTests(ServiceHostFixture host)
        {
            _host = host;
        }

        private static string CopyMedia(string relativePath)
        {
            var path = Path.Combine(TestFolder.Create(), Path.GetFileName(relativePath));
            File.Copy(Path.Combine(Data, "media", relativePath), path);
            return path;
        }

        // My files' cloud menu: a drive signs in, stores the chosen file in the program's folder, and signs out.
        [Fact]
        public async Task CloudClientSignsInUploadsAndSignsOut()
        {
            var settings = _host.CreateSettings();
            var client = new GoogleDriveStorageClient(ConfigurationTokens.ApplicationName, settings, new RegistryProvider());
            var file = CopyMedia(Path.Combine("Other Channel", "Echo Song.mp3"));

            Assert.False(await client.CheckIsCredentialSavedAsync());
            await client.AuthAsync(CancellationToken.None);
            Assert.True(await client.CheckIsCredentialSavedAsync());
            await client.UploadFileAsync(file, null, CancellationToken.None);

            var stored = Path.Combine(_host.StorageFolder, "clouds", "googledrive", ConfigurationTokens.ApplicationName, "Echo Song.mp3");
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(stored));

            var token = settings.AppSettings.Cloud.Tokens["googledrive"];
            await client.SignOutAsync();
            Assert.False(client.IsAuthenticated);

            // The drive revoked the token: an upload with it is refused as a sign-in failure and the
            // token is forgotten, so the next upload signs in again.
            settings.AppSettings.Cloud.Tokens["googledrive"] = token;
            await Assert.ThrowsAsync<CloudAuthenticateException>(() => client.UploadFileAsync(file, "Music", CancellationToken.None));
            Assert.False(client.IsAuthenticated);
        }

        // The tag editor's save writes the tags and the cover; a read gives them back.
        [Fact]
        public void TagsAndCoverAreWrittenAndReadBack()
        {
            var file = CopyMedia(Path.Combine("Test Channel", "Morning Playlist", "Alpha Song.mp3"));
            var editor = new ID3TagsEditor();
            var tags = new ID3TagsInfo("New Title", "Ann; Bob", "An Album", "Various", "Carl", "Jazz; Pop",
                "la la", "a comment", 2021, 2, 7);

            editor.SetTags(file, tags);
            var read = editor.GetTags(file);
            Assert.Equal(new object[] { "New Title", "Ann; Bob", "An Album", "Various", "Carl", "Jazz; Pop", "la la", "a comment", 2021u, 2u, 7u },
                new object[] { read.Title, read.Performer, read.Album, read.AlbumArtist, read.Composer, read.Genre, read.Lyrics, read.Comment, read.Year, read.Disc, read.Track });

            var cover = Path.Combine(Data, "cover.png");
            editor.SetCoverImage(file, cover);
            using (var tagged = TagLib.File.Create(file))
                Assert.Equal(File.ReadAllBytes(cover), Assert.Single(tagged.Tag.Pictures).Data.Data);

            editor.SetCoverImage(file, null);
            using (var untagged = TagLib.File.Create(file))
                Assert.Empty(untagged.Tag.Pictures);
            Assert.Equal("New Title", editor.GetTags(file).Title);
        }

        // The player's online cover: the preview image of a known item; an unknown one fails in the result.
        [Fact]
        public async Task PreviewIsDownloadedAndUnknownItemFails()
        {
            var downloader = new PreviewDownloader();

            var preview = await downloader.TryGetStreamAsync(_host.BaseAddress + "media/youtube/803S1fziGiJ/preview");
            Assert.False(preview.IsFaulted);

            Assert.True((await downloader.TryGetStreamAsync(_host.BaseAddress + "media/youtube/unknown0000/preview")).IsFaulted);
        }

        // The player and the tag editor skip a file whose tags cannot be read: it must come as NotSupportedException.
        [Fact]
        public void UnreadableFileIsNotSupported()
        {
            var file = Path.Combine(TestFolder.Create(), "broken.mp3");
            File.WriteAllText(file, "not audio");

            Assert.Throws<NotSupportedException>(() => new ID3TagsEditor().GetTags(file));
        }
    }
}
