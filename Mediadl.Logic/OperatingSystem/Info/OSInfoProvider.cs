namespace Mediadl.OperatingSystem.Info
{
    public interface IOSInfoProvider
    {
    }

    public class OSInfoProvider : IOSInfoProvider
    {
    }
}
