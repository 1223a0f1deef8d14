/*
 * Builds the absolute address of the search plugin page from the service base address;
 * GetServiceUri adds a missing trailing slash, so a base ending in "/api" keeps that segment and
 * gives ".../api/partners/search-plugin".
 */
using Mediadl.Logic.Network;

namespace Mediadl.Logic.SearchPartners
{
    public interface ISearchPartnersProvider
    {
        string BuildPluginUrl();
    }

    public class SearchPartnersProvider : ISearchPartnersProvider
    {
        private readonly IWebClientProvider _webClientProvider;

        public SearchPartnersProvider(IWebClientProvider webClientProvider)
        {
            _webClientProvider = webClientProvider;
        }

        public string BuildPluginUrl() => _webClientProvider.GetServiceUri("partners/search-plugin").ToString();
    }
}
