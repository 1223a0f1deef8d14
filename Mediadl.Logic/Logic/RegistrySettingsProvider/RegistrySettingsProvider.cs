/*
 * An interface and its implementing class, declared with no members.
 */
namespace Mediadl.Logic.RegistrySettingsProvider
{
    public interface IRegistrySettingsProvider
    {
    }

    public class RegistrySettingsProvider : IRegistrySettingsProvider
    {
    }
}
