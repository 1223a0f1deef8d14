namespace Mediadl.Logic.Exceptions.Models
{
    /// <summary>
    /// Whether the exception is sent to analytics. Default, TrackException, OnlyTrack,
    /// TrackAndNotify and Issue track it (Issue as an issue event); DoNotTrack and
    /// NotTrackException do not.
    /// </summary>
    public enum TrackingMode
    {
        Default,
        TrackException,
        OnlyTrack,
        TrackAndNotify,
        Issue,
        DoNotTrack,
        NotTrackException
    }
}
