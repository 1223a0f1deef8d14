namespace Mediadl.Storage
{
    public interface IMediaContextFactory
    {
    }

    public class MediaContextFactory : IMediaContextFactory
    {
    }

    public interface IMediaTaskRepository
    {
    }

    public class MediaTaskRepository : IMediaTaskRepository
    {
    }
}
