/*
 * Client exposing one ConvertApi created along with it. The convert interface and class declare no
 * members.
 */
namespace FixerIO.Apis
{
    public interface IFixerIOApiClient
    {
        IConvertApi ConvertApi { get; }
    }

    public interface IConvertApi
    {
    }

    public class FixerIOApiClient : IFixerIOApiClient
    {
        public IConvertApi ConvertApi { get; } = new ConvertApi();
    }

    public class ConvertApi : IConvertApi
    {
    }
}
