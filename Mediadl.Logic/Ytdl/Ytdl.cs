namespace Mediadl.Ytdl
{
    public interface IYtdlConfigurationProvider { }

    public class YtdlConfigurationProvider : IYtdlConfigurationProvider { }

    public interface IYtdlWrapperFactory { }

    public class YtdlWrapperFactory : IYtdlWrapperFactory { }

    public interface IYtdlBinariesProvider { }

    public class YtdlBinariesProvider : IYtdlBinariesProvider { }
}
