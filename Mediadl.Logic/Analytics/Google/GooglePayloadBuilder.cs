/*
 * Builds the key-value form of analytics hits. Build fills the parameters shared by every hit from
 * the four providers, and BuildEvent or BuildException then add the hit's own keys to that fresh
 * dictionary. Each call returns a new dictionary, so the caller may change it freely.
 */
using System.Collections.Generic;
using Mediadl.Analytics.Enums;
using Mediadl.Analytics.Providers;
using Mediadl.Identification;

namespace Mediadl.Analytics.Google
{
    public interface IGooglePayloadBuilder
    {
        IDictionary<string, string> BuildEvent(string category, string action, string label, int? value);

        IDictionary<string, string> BuildException(string description, bool isFatal);
    }

    /// <summary>
    /// Builds Measurement Protocol (v1) hits: the client, application and language parameters
    /// common to every hit plus the hit's own ones. Empty labels and values are left out.
    /// </summary>
    public class GooglePayloadBuilder : IGooglePayloadBuilder
    {
        private readonly IClientIdProvider _clientIdProvider;
        private readonly IAppNameProvider _appNameProvider;
        private readonly IAppVersionProvider _appVersionProvider;
        private readonly ILanguageProvider _languageProvider;

        public GooglePayloadBuilder(IClientIdProvider clientIdProvider, IAppNameProvider appNameProvider,
            IAppVersionProvider appVersionProvider, ILanguageProvider languageProvider)
        {
            _clientIdProvider = clientIdProvider;
            _appNameProvider = appNameProvider;
            _appVersionProvider = appVersionProvider;
            _languageProvider = languageProvider;
        }

        public IDictionary<string, string> BuildEvent(string category, string action, string label, int? value)
        {
            // Example: BuildEvent("download", "start", "", 5) gives v, t=event, cid, an, av and
            // ul, plus ec=download, ea=start and ev=5; there is no el key because the label is
            // empty.
            var payload = Build(HitType.Event);
            payload["ec"] = category;
            payload["ea"] = action;
            if (!string.IsNullOrEmpty(label))
                payload["el"] = label;
            if (value.HasValue)
                payload["ev"] = value.Value.ToString();
            return payload;
        }

        public IDictionary<string, string> BuildException(string description, bool isFatal)
        {
            var payload = Build(HitType.Exception);
            payload["exd"] = description;
            // The flag is sent as "1" or "0", not as true or false.
            payload["exf"] = isFatal ? "1" : "0";
            return payload;
        }

        private IDictionary<string, string> Build(HitType hitType)
        {
            // The hit type's enum name, lowercased, gives t (Event becomes "event"). av holds null
            // when no version is known, and the key is still present.
            return new Dictionary<string, string>
            {
                ["v"] = "1",
                ["t"] = hitType.ToString().ToLowerInvariant(),
                ["cid"] = _clientIdProvider.GetClientId(),
                ["an"] = _appNameProvider.GetAppName(),
                ["av"] = _appVersionProvider.GetAppVersion()?.ToString(),
                ["ul"] = _languageProvider.GetLanguage()
            };
        }
    }
}
