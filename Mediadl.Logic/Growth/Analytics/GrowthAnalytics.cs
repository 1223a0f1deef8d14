/*
 * Declares two service interfaces with memberless implementations, so they can be registered and
 * resolved but do nothing.
 */
namespace Mediadl.Growth.Analytics
{
    public interface IGrowthAnalytics { }

    public class GrowthAnalytics : IGrowthAnalytics { }

    public interface IInstallerNameGrowthParametersAnalytics { }

    public class InstallerNameGrowthParametersAnalytics : IInstallerNameGrowthParametersAnalytics { }
}
