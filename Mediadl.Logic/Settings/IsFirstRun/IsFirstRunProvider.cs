namespace Mediadl.Settings.IsFirstRun
{
    public interface IIsFirstRunProvider
    {
    }

    public class IsFirstRunProvider : IIsFirstRunProvider
    {
    }
}
