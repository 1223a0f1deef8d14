using System.Threading.Tasks;

namespace Mediadl.Analytics
{
    public interface IAnalyticsTracker
    {
        /// <summary>Sends the event in the background; a failure to send is never thrown.</summary>
        void SendEvent(string category, string action, string label, int? value = null);

        /// <summary>Completes when the event was sent or failed to send; never throws.</summary>
        Task SendEventAsync(string category, string action, string label);
    }
}
