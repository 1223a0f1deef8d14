/*
 * Every operation opens the media file with TagLib, works on its tag and disposes the file when
 * the call ends; the setters save before that disposal. Open turns TagLib's format and corruption
 * errors into NotSupportedException, so callers handle one exception type. The cover reader
 * prefers the front cover, falls back to the first picture, and decodes it into a frozen bitmap.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Mediadl.ID3Tags.Models;
using TagLib;
using File = TagLib.File;

namespace Mediadl.ID3Tags
{
    /// <summary>
    /// Reads and writes tags and the cover picture through TagLibSharp. Names held in lists
    /// (performers, album artists, composers, genres) are shown joined by "; " and split on ";".
    /// </summary>
    public class ID3TagsEditor : IID3TagsEditor
    {
        public BitmapImage GetCoverImage(string filePath)
        {
            using var file = Open(filePath);
            var picture = file.Tag.Pictures.FirstOrDefault(p => p.Type == PictureType.FrontCover) ?? file.Tag.Pictures.FirstOrDefault();
            if (picture == null)
                return null;

            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the image no longer needs the
            // stream; Freeze then lets other threads use the image.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(picture.Data.Data);
            image.EndInit();
            image.Freeze();
            return image;
        }

        public ID3TagsInfo GetTags(string filePath)
        {
            using var file = Open(filePath);
            var tag = file.Tag;
            return new ID3TagsInfo(tag.Title, tag.JoinedPerformers, tag.Album, tag.JoinedAlbumArtists, tag.JoinedComposers,
                tag.JoinedGenres, tag.Lyrics, tag.Comment, tag.Year, tag.Disc, tag.Track);
        }

        public void SetTags(string filePath, ID3TagsInfo info)
        {
            using var file = Open(filePath);
            var tag = file.Tag;
            tag.Title = info.Title;
            tag.Performers = Split(info.Performer);
            tag.Album = info.Album;
            tag.AlbumArtists = Split(info.AlbumArtist);
            tag.Composers = Split(info.Composer);
            tag.Genres = Split(info.Genre);
            tag.Lyrics = info.Lyrics;
            tag.Comment = info.Comment;
            tag.Year = info.Year;
            tag.Disc = info.Disc;
            tag.Track = info.Track;
            file.Save();
        }

        public void SetCoverImage(string filePath, string coverImagePath)
        {
            using var file = Open(filePath);
            // Assigning a whole new array drops every existing picture, not only a previous front
            // cover.
            file.Tag.Pictures = coverImagePath == null
                ? new IPicture[0]
                : new IPicture[] { new Picture(coverImagePath) { Type = PictureType.FrontCover } };
            file.Save();
        }

        private static File Open(string filePath)
        {
            try
            {
                return File.Create(filePath);
            }
            catch (Exception e) when (e is UnsupportedFormatException || e is CorruptFileException)
            {
                throw new NotSupportedException(e.Message, e);
            }
        }

        /// <summary>
        /// Example: " A ; B;;  " becomes ["A", "B"]; null or blank input gives an empty array, so
        /// the field is left with no names.
        /// </summary>
        private static string[] Split(string names) =>
            names?.Split(';').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray() ?? new string[0];
    }
}
