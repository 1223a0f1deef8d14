/*
 * Turns event calls into event hits through the payload builder and hands them to the analytics
 * API. SendEvent discards the send task and returns at once. SendEventAsync returns that task for
 * the caller to await and never passes a value.
 */
using System.Threading.Tasks;

namespace Mediadl.Analytics.Google
{
    public class GoogleAnalyticsTracker : IAnalyticsTracker
    {
        private readonly IGooglePayloadBuilder _payloadBuilder;
        private readonly IGoogleAnalyticsApi _googleAnalyticsApi;

        public GoogleAnalyticsTracker(IGooglePayloadBuilder payloadBuilder, IGoogleAnalyticsApi googleAnalyticsApi)
        {
            _payloadBuilder = payloadBuilder;
            _googleAnalyticsApi = googleAnalyticsApi;
        }

        public void SendEvent(string category, string action, string label, int? value = null)
        {
            _ = _googleAnalyticsApi.SendAsync(_payloadBuilder.BuildEvent(category, action, label, value));
        }

        public Task SendEventAsync(string category, string action, string label)
        {
            return _googleAnalyticsApi.SendAsync(_payloadBuilder.BuildEvent(category, action, label, null));
        }
    }
}
