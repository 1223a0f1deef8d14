/*
 * Declares a source media info interface and class, neither with members.
 */
namespace Mediadl.MediaSources
{
    public interface ISourceMediaInfoProvider { }

    public class SourceMediaInfoProvider : ISourceMediaInfoProvider { }
}
