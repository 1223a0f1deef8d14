/*
 * Gives the calling thread's current UI culture behind an interface, read anew on each Get call.
 */
using System.Globalization;

namespace Mediadl.Logic.Localization
{
    public interface ICurrentUICultureProvider
    {
        CultureInfo Get();
    }

    public class CurrentUICultureProvider : ICurrentUICultureProvider
    {
        public CultureInfo Get() => CultureInfo.CurrentUICulture;
    }
}
