/*
 * Forwards each tracking call to the injected IAnalyticsTracker as a single SendEvent with a
 * category, an action and a label. Each method fixes the parts its name implies and passes the
 * caller's values for the rest.
 */
using Mediadl.Analytics;

namespace Mediadl.Logic.Analytics
{
    public interface IClientTracker
    {
        void TrackUsage(string category, string action);

        void TrackSearchQuery(string query);

        void TrackSearchResultClick(string urlCheckResult);

        void TrackInAppEvent(string category, string action);

        void TrackCookies(string action, string label = null);

        void TrackId3Tag(string action, string label);
    }

    /// <summary>Maps the program's usage events onto analytics events.</summary>
    public class ClientTracker : IClientTracker
    {
        private readonly IAnalyticsTracker _analyticsTracker;

        public ClientTracker(IAnalyticsTracker analyticsTracker)
        {
            _analyticsTracker = analyticsTracker;
        }

        /// <summary>
        /// No label is sent. TrackInAppEvent sends the same category and action but adds the label
        /// "InApp", so the two can be told apart.
        /// </summary>
        public void TrackUsage(string category, string action) => _analyticsTracker.SendEvent(category, action, null);

        public void TrackSearchQuery(string query) => _analyticsTracker.SendEvent("Search", "Query", query);

        /// <summary>
        /// The label is the caller's string exactly as given.
        /// </summary>
        public void TrackSearchResultClick(string urlCheckResult) => _analyticsTracker.SendEvent("Search", "ResultClick", urlCheckResult);

        public void TrackInAppEvent(string category, string action) => _analyticsTracker.SendEvent(category, action, "InApp");

        /// <summary>
        /// The label defaults to null, so a Cookies event can be sent with no label.
        /// </summary>
        public void TrackCookies(string action, string label = null) => _analyticsTracker.SendEvent("Cookies", action, label);

        public void TrackId3Tag(string action, string label) => _analyticsTracker.SendEvent("ID3Tag", action, label);
    }
}
