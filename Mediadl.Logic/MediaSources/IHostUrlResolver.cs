namespace Mediadl.MediaSources
{
    public interface IHostUrlResolver
    {
        /// <summary>
        /// The host the url is on, or null when no known host has it.
        /// </summary>
        IMediaSource GetHostByUrl(string url);
    }
}
