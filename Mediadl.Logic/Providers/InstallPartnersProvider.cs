namespace Mediadl.Providers
{
    public interface IInstallPartnersProvider
    {
    }

    public class InstallPartnersProvider : IInstallPartnersProvider
    {
    }
}
