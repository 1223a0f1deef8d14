/*
 * Declares twelve pairs of an interface and a class implementing it, and none of them declares any
 * member. MediadlApiClient creates one instance of eight of these classes with their parameterless
 * constructors and exposes each one through a get-only property.
 */
namespace Mediadl.Apis
{
    public interface ICountryCodeApi { }
    public class CountryCodeApi : ICountryCodeApi { }

    public interface IExperimentApi { }
    public class ExperimentApi : IExperimentApi { }

    public interface IUpdateApi { }
    public class UpdateApi : IUpdateApi { }

    public interface IDateTimeApi { }
    public class DateTimeApi : IDateTimeApi { }

    public interface IDecipherApi { }
    public class DecipherApi : IDecipherApi { }

    public interface IMoneyApi { }
    public class MoneyApi : IMoneyApi { }

    public interface IJsExecuteApi { }
    public class JsExecuteApi : IJsExecuteApi { }

    public interface IVideoCheckApi { }
    public class VideoCheckApi : IVideoCheckApi { }

    public interface IWorldTimeApi { }
    public class WorldTimeApi : IWorldTimeApi { }

    public interface IGitHubApi { }
    public class GitHubApi : IGitHubApi { }

    public interface IMyIpApi { }
    public class MyIpApi : IMyIpApi { }

    public interface IInstallPartnersApi { }
    public class InstallPartnersApi : IInstallPartnersApi { }
}
