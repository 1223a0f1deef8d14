/*
 * Declares an interface and an implementing class, both without members.
 */
namespace Mediadl.Logic.Parsers
{
    public interface IArtistParser { }

    public class ArtistParser : IArtistParser { }
}
