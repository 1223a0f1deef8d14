using System.Threading.Tasks;

namespace Mediadl.Logic.UrlChecker
{
    public interface IVideoUrlChecker
    {
        /// <summary>
        /// Null when the text is not a link that can be converted.
        /// </summary>
        Task<VideoUrlCheckResult> CheckUrlAsync(string url);
    }
}
