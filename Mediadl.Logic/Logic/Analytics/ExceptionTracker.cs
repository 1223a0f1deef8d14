/*
 * Reports an exception to Google Analytics. It builds an exception payload from the exception's
 * type name, message and fatal flag, then starts the send without waiting for it.
 */
using System;
using Mediadl.Analytics.Google;

namespace Mediadl.Logic.Analytics
{
    public interface IExceptionTracker
    {
        void TrackException(Exception exception, bool isFatal = false);
    }

    /// <summary>Sends an exception hit (type and message) in the background; never throws.</summary>
    public class ExceptionTracker : IExceptionTracker
    {
        private readonly IGooglePayloadBuilder _payloadBuilder;
        private readonly IGoogleAnalyticsApi _googleAnalyticsApi;

        public ExceptionTracker(IGooglePayloadBuilder payloadBuilder, IGoogleAnalyticsApi googleAnalyticsApi)
        {
            _payloadBuilder = payloadBuilder;
            _googleAnalyticsApi = googleAnalyticsApi;
        }

        public void TrackException(Exception exception, bool isFatal = false)
        {
            // Only the short type name is used, with no namespace, inner exceptions or stack
            // trace. For example, an InvalidOperationException with message "Bad state" gives
            // "InvalidOperationException: Bad state".
            var description = $"{exception.GetType().Name}: {exception.Message}";
            // The returned task is discarded, so the caller does not wait and the outcome of the
            // send is not observed here.
            _ = _googleAnalyticsApi.SendAsync(_payloadBuilder.BuildException(description, isFatal));
        }
    }
}
