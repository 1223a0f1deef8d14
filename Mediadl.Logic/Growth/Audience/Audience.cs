/*
 * Pairs two memberless interfaces with empty implementations; resolving them yields objects with
 * no behaviour.
 */
namespace Mediadl.Growth.Audience
{
    public interface IAudienceLimiter { }

    public class AudienceLimiter : IAudienceLimiter { }

    public interface IAudienceGroupsDivider { }

    public class AudienceGroupsDivider : IAudienceGroupsDivider { }
}
