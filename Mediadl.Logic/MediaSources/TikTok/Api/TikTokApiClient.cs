/*
 * Declares a member-less TikTok embed API and a client that exposes one instance of it.
 */
namespace Mediadl.MediaSources.TikTok.Api
{
    public interface ITikTokEmbedApi { }

    public class TikTokEmbedApi : ITikTokEmbedApi { }

    public interface ITikTokApiClient
    {
        ITikTokEmbedApi TikTokEmbedApi { get; }
    }

    public class TikTokApiClient : ITikTokApiClient
    {
        /// <summary>
        /// Created once with each client and never replaced.
        /// </summary>
        public ITikTokEmbedApi TikTokEmbedApi { get; } = new TikTokEmbedApi();
    }
}
