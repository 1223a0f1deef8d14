/*
 * Declares the tray icon service: Initialize sets it up, and balloons show a checked link or a
 * plain message.
 */
using Mediadl.Logic.UrlChecker;

namespace Mediadl.Logic.Notify
{
    /// <summary>Tray icon and its balloons.</summary>
    public interface INotifyService
    {
        void Initialize();

        void NotifyConvertibleLink(VideoUrlCheckResult checkResult);

        void TrayMessagePopup(string message, int timeoutInSeconds = 0);
    }
}
