/*
 * Supplies the application name, sent as the "an" hit parameter.
 */
namespace Mediadl.Analytics.Providers
{
    public interface IAppNameProvider
    {
        string GetAppName();
    }
}
