/*
 * An empty interface and implementation with no members or behaviour.
 */
namespace Mediadl.Growth.Settings
{
    public interface IGrowthSettingsProvider { }

    public class GrowthSettingsProvider : IGrowthSettingsProvider { }
}
