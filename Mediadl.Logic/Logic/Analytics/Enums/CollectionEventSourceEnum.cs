namespace Mediadl.Logic.Analytics.Enums
{
    /// <summary>Where creating a collection was started.</summary>
    public enum CollectionEventSourceEnum
    {
        Button,
        Problem
    }
}
