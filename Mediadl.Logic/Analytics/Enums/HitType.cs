namespace Mediadl.Analytics.Enums
{
    /// <summary>Kind of a Google Analytics hit (the "t" parameter).</summary>
    public enum HitType
    {
        Event,
        Exception
    }
}
