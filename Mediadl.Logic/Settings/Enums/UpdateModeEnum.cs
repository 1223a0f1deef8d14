namespace Mediadl.Settings.Enums
{
    public enum UpdateModeEnum
    {
        Auto,
        Manual,
        Never
    }
}
