/*
 * Immutable carrier of one file's tags between the tag editor and its callers, with every value
 * set once in the constructor. Performer, album artist, composer and genre are single strings that
 * the editor joins from, and splits back into, name lists.
 */
namespace Mediadl.ID3Tags.Models
{
    /// <summary>
    /// The tags of a media file. A number of zero means the tag is absent.
    /// </summary>
    public class ID3TagsInfo
    {
        public ID3TagsInfo(string title, string performer, string album, string albumArtist, string composer, string genre,
            string lyrics, string comment, uint year, uint disc, uint track)
        {
            Title = title;
            Performer = performer;
            Album = album;
            AlbumArtist = albumArtist;
            Composer = composer;
            Genre = genre;
            Lyrics = lyrics;
            Comment = comment;
            Year = year;
            Disc = disc;
            Track = track;
        }

        public string Title { get; }
        public string Performer { get; }
        public string Album { get; }
        public string AlbumArtist { get; }
        public string Composer { get; }
        public string Genre { get; }
        public string Lyrics { get; }
        public string Comment { get; }
        /// <summary>
        /// Unsigned, so an absent year, disc or track can only be expressed as zero.
        /// </summary>
        public uint Year { get; }
        public uint Disc { get; }
        public uint Track { get; }
    }
}
