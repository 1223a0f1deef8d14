namespace Mediadl.Storage.Builders
{
    public interface IRepositoryPathBuilder
    {
    }

    public class RepositoryPathBuilder : IRepositoryPathBuilder
    {
    }

    public interface IMediaTaskConditionBuilder
    {
    }

    public class MediaTaskConditionBuilder : IMediaTaskConditionBuilder
    {
    }
}
