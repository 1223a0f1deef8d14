namespace Mediadl.Growth.Hypotheses.Abstract
{
    /// <summary>
    /// The user's group in one A/B test.
    /// </summary>
    public class HypothesisCheckResult
    {
        private readonly bool _isTestGroup;

        public HypothesisCheckResult(string hypothesisId, bool isTestGroup)
        {
            HypothesisId = hypothesisId;
            _isTestGroup = isTestGroup;
        }

        public string HypothesisId { get; }

        public bool IsTestGroup() => _isTestGroup;
    }
}
