using System.Collections;
using System.Collections.Generic;
using ZallaRen.Common.Enums;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Econometrics
{
    /// <summary>
    /// The statistics of one cointegration rank test, one per hypothesised rank in rank order, with
    /// the test type and the confidence level they are judged at.
    /// </summary>
    public sealed class TestStatisticCollection : IEnumerable<TestStatistic>
    {
        private readonly List<TestStatistic> m_statistics = new List<TestStatistic>();

        public TestStatisticCollection(TestStatisticType type, double confidenceLevel)
        {
            Type = type;
            ConfidenceLevel = confidenceLevel;
        }

        public TestStatisticType Type { get; }

        public double ConfidenceLevel { get; }

        public void Add(TestStatistic statistic) => m_statistics.Add(statistic);

        public IEnumerator<TestStatistic> GetEnumerator() => m_statistics.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
