/*
 * Sends each analytics hit as a form-encoded POST to a fixed relative path through the injected
 * web client provider, turning any failure into a trace warning so callers can await it without
 * handling errors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using Mediadl.Logic.Network;

namespace Mediadl.Analytics.Google
{
    public interface IGoogleAnalyticsApi
    {
        /// <summary>Posts one hit; completes when it was sent or failed to send, never throws.</summary>
        Task SendAsync(IDictionary<string, string> payload);
    }

    public class GoogleAnalyticsApi : IGoogleAnalyticsApi
    {
        private const string CollectPath = "analytics/google/collect";
        private readonly IWebClientProvider _webClientProvider;

        public GoogleAnalyticsApi(IWebClientProvider webClientProvider)
        {
            _webClientProvider = webClientProvider;
        }

        public async Task SendAsync(IDictionary<string, string> payload)
        {
            try
            {
                // The content is built inside the try, so a null payload's ArgumentNullException
                // is caught too; a payload of t set to event goes out as the body t=event.
                await _webClientProvider.PostAsync(CollectPath, new FormUrlEncodedContent(payload)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Analytics never breaks the action that reported it.
                Trace.TraceWarning($"Analytics hit not sent: {e.Message}");
            }
        }
    }
}
