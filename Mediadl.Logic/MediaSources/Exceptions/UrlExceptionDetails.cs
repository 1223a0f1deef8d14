namespace Mediadl.MediaSources.Exceptions
{
    /// <summary>
    /// The url an exception is about; sent to analytics with the exception's message.
    /// </summary>
    public class UrlExceptionDetails
    {
        public UrlExceptionDetails(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}
