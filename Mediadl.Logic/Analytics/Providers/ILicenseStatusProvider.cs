/*
 * Reports whether the program currently holds a licence.
 */
namespace Mediadl.Analytics.Providers
{
    public interface ILicenseStatusProvider
    {
        bool GetIsLicensed();
    }
}
