namespace Mediadl.Settings
{
    public interface IOldSettingsProvider
    {
    }

    public class OldSettingsProvider : IOldSettingsProvider
    {
    }
}
