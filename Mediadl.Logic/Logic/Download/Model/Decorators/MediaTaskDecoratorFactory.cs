namespace Mediadl.Logic.Download.Model.Decorators
{
    public interface IMediaTaskDecoratorFactory
    {
    }

    public class MediaTaskDecoratorFactory : IMediaTaskDecoratorFactory
    {
    }
}
