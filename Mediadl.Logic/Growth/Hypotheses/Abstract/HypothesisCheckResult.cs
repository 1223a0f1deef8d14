namespace Mediadl.Growth.Hypotheses.Abstract
{
    /// <summary>
    /// The user's group in one A/B test.
    /// </summary>
    public class HypothesisCheckResult
    {
        private readonly bool _isTestGroup;

        public HypothesisCheckResult(bool isTestGroup)
        {
            _isTestGroup = isTestGroup;
        }

        public bool IsTestGroup() => _isTestGroup;
    }
}
