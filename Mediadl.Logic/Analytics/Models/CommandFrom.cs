namespace Mediadl.Analytics.Models
{
    /// <summary>
    /// Where a play command came from, for analytics.
    /// </summary>
    public enum CommandFrom
    {
        DownloadTrackButton
    }
}
