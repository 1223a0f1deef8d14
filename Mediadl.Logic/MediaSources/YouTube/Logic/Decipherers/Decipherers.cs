/*
 * Declares six interface and class pairs: NSigDecoder, JsAlgorithmProvider,
 * DeciphererAlgorithmExtractor, DeciphererAlgorithmCache, DeciphererAlgorithmProvider and
 * Decipherer, each implementing its same-named interface; none of these types declares a member.
 */
namespace Mediadl.MediaSources.YouTube.Logic.Decipherers
{
    public interface INSigDecoder { }

    public class NSigDecoder : INSigDecoder { }

    public interface IJsAlgorithmProvider { }

    public class JsAlgorithmProvider : IJsAlgorithmProvider { }

    public interface IDeciphererAlgorithmExtractor { }

    public class DeciphererAlgorithmExtractor : IDeciphererAlgorithmExtractor { }

    public interface IDeciphererAlgorithmCache { }

    public class DeciphererAlgorithmCache : IDeciphererAlgorithmCache { }

    public interface IDeciphererAlgorithmProvider { }

    public class DeciphererAlgorithmProvider : IDeciphererAlgorithmProvider { }

    public interface IDecipherer { }

    public class Decipherer : IDecipherer { }
}
