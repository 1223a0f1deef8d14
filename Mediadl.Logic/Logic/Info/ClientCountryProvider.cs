/*
 * An interface and its implementing class, both declared without any members.
 */
namespace Mediadl.Logic.Info
{
    public interface IClientCountryProvider
    {
    }

    public class ClientCountryProvider : IClientCountryProvider
    {
    }
}
