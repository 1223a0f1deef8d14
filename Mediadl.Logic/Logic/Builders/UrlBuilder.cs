/*
 * Declares IUrlBuilder with no members and UrlBuilder, an empty class implementing it.
 */
namespace Mediadl.Logic.Builders
{
    public interface IUrlBuilder
    {
    }

    public class UrlBuilder : IUrlBuilder
    {
    }
}
