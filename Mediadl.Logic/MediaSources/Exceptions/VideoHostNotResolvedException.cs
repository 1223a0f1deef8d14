using System;

namespace Mediadl.MediaSources.Exceptions
{
    /// <summary>
    /// No host downloads the link, or its host cannot make anything of it.
    /// </summary>
    public class VideoHostNotResolvedException : Exception
    {
        public VideoHostNotResolvedException(string url)
            : base("The link is not supported.")
        {
            Details = new UrlExceptionDetails(url);
        }

        public UrlExceptionDetails Details { get; }
    }
}
