/*
 * Reports the user's UI language as a user property keyed by the client id. UpdateLanguage reads
 * both providers, serializes them into one JSON text and posts it as the form field
 * "identification" to IdentifyPath, without waiting for the reply. A failed post is caught inside
 * IdentifyAsync and written as a trace warning, so it never reaches the caller. An exception from
 * the providers or the serializer still throws from UpdateLanguage itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using Mediadl.Analytics.Providers;
using Mediadl.Identification;
using Mediadl.Logic.Network;
using Newtonsoft.Json;

namespace Mediadl.Analytics.Amplitude
{
    public interface IAmplitudeTracker
    {
        /// <summary>Sends the current UI language as the user's "language" property.</summary>
        void UpdateLanguage();
    }

    public class AmplitudeTracker : IAmplitudeTracker
    {
        private const string IdentifyPath = "analytics/amplitude/identify";
        private readonly ILanguageProvider _languageProvider;
        private readonly IClientIdProvider _clientIdProvider;
        private readonly IWebClientProvider _webClientProvider;

        public AmplitudeTracker(ILanguageProvider languageProvider, IClientIdProvider clientIdProvider, IWebClientProvider webClientProvider)
        {
            _languageProvider = languageProvider;
            _clientIdProvider = clientIdProvider;
            _webClientProvider = webClientProvider;
        }

        public void UpdateLanguage()
        {
            var identification = JsonConvert.SerializeObject(new
            {
                device_id = _clientIdProvider.GetClientId(),
                user_properties = new { language = _languageProvider.GetLanguage() }
            });
            // The task is discarded on purpose: IdentifyAsync catches the post's exceptions
            // itself, so none goes unobserved.
            _ = IdentifyAsync(new Dictionary<string, string> { ["identification"] = identification });
        }

        private async Task IdentifyAsync(IDictionary<string, string> form)
        {
            try
            {
                await _webClientProvider.PostAsync(IdentifyPath, new FormUrlEncodedContent(form)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Trace.TraceWarning($"Amplitude identify not sent: {e.Message}");
            }
        }
    }
}
