using System;
using Mediadl.MediaSources.Exceptions;

namespace MediaDownloader.Dialogs.YoutubeDisabledDialog.Exceptions
{
    /// <summary>
    /// A YouTube playlist that cannot be loaded; the message is the reason.
    /// </summary>
    public class YoutubePlaylistException : Exception
    {
        public YoutubePlaylistException(string url, Exception innerException)
            : base(innerException?.Message ?? "The YouTube playlist cannot be loaded.", innerException)
        {
            Details = new UrlExceptionDetails(url);
        }

        public UrlExceptionDetails Details { get; }
    }
}
