/*
 * Three memberless interfaces, each with an empty implementation, giving registrable types that
 * carry no state or behaviour.
 */
namespace Mediadl.Growth.Checkers
{
    public interface IGrowthStateChecker { }

    public class GrowthStateChecker : IGrowthStateChecker { }

    public interface IGrowthTokensChecker { }

    public class GrowthTokensChecker : IGrowthTokensChecker { }

    public interface IHypothesisCheckerBuilder { }

    public class HypothesisCheckerBuilder : IHypothesisCheckerBuilder { }
}
