namespace Mediadl.Convert.Models
{
    /// <summary>
    /// Output format of a download: Mp3 converts the sound, Audio keeps the best sound track as it
    /// is, VideoMp4 keeps the picture in an mp4 container.
    /// </summary>
    public enum ConversionFormat
    {
        Mp3,
        Audio,
        VideoMp4
    }
}
