/*
 * Declares YouTubeSearchResultParser, YouTubeParser, YouTubeTrackParser, YouTubePlaylistParser,
 * YouTubeChannelParser and YouTubeQueryParser, each implementing its same-named interface; none of
 * these types declares a member.
 */
namespace Mediadl.MediaSources.YouTube.Parsers
{
    public interface IYouTubeSearchResultParser { }

    public class YouTubeSearchResultParser : IYouTubeSearchResultParser { }

    public interface IYouTubeParser { }

    public class YouTubeParser : IYouTubeParser { }

    public interface IYouTubeTrackParser { }

    public class YouTubeTrackParser : IYouTubeTrackParser { }

    public interface IYouTubePlaylistParser { }

    public class YouTubePlaylistParser : IYouTubePlaylistParser { }

    public interface IYouTubeChannelParser { }

    public class YouTubeChannelParser : IYouTubeChannelParser { }

    public interface IYouTubeQueryParser { }

    public class YouTubeQueryParser : IYouTubeQueryParser { }
}
