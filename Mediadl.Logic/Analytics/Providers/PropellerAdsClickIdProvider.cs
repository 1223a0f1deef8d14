/*
 * Declares an empty interface and a class that implements it.
 */
namespace Mediadl.Analytics.Providers
{
    public interface IPropellerAdsClickIdProvider
    {
    }

    public class PropellerAdsClickIdProvider : IPropellerAdsClickIdProvider
    {
    }
}
