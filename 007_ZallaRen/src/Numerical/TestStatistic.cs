using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Enums;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// The value of a test statistic with what is needed to judge it: its distribution (type) and
    /// degrees of freedom, or the p-value and critical value read from a table. A chi-squared
    /// statistic with degrees of freedom computes its own p-value.
    /// </summary>
    public sealed class TestStatistic
    {
        /// <summary>
        /// A statistic of a residual test at a lag order; without degrees of freedom it has no p-value.
        /// </summary>
        public TestStatistic(TestStatisticType type, double value, int? degreesOfFreedom, int order)
        {
            Type = type;
            Value = value;
            DegreesOfFreedom = degreesOfFreedom;
            Order = order;
            Probability = ChiSquaredProbability(type, value, degreesOfFreedom);
        }

        /// <summary>
        /// A statistic of one equation, with the sample moment it was computed from.
        /// </summary>
        public TestStatistic(TestStatisticType type, double value, int degreesOfFreedom, string label, int order, double? moment = null)
            : this(type, value, degreesOfFreedom, order)
        {
            Label = label;
            Moment = moment;
        }

        /// <summary>
        /// The joint statistic of several: the sum of their values on the sum of their degrees of freedom.
        /// </summary>
        public TestStatistic(IList<TestStatistic> statistics)
            : this(statistics.Count == 0 ? TestStatisticType.ChiSquared : statistics[0].Type, statistics.Sum(s => s.Value), statistics.Sum(s => s.DegreesOfFreedom), statistics.Count)
        {
            Label = "joint";
        }

        /// <summary>
        /// A cointegration rank test statistic for a hypothesised rank, with its eigenvalue and the
        /// p-value and critical value from the tables (null where no table holds them).
        /// </summary>
        public TestStatistic(TestStatisticType type, double value, int sampleSize, int rank, double eigenvalue, double? probability, double? criticalValue)
        {
            Type = type;
            Value = value;
            SampleSize = sampleSize;
            Order = rank;
            Eigenvalue = eigenvalue;
            Probability = probability;
            CriticalValue = criticalValue;
        }

        public TestStatisticType Type { get; }

        public double Value { get; }

        public int? DegreesOfFreedom { get; }

        /// <summary>
        /// The lag order, the equation number or the hypothesised rank.
        /// </summary>
        public int Order { get; }

        public string? Label { get; }

        public double? Moment { get; }

        public int? SampleSize { get; }

        public double? Eigenvalue { get; }

        public double? Probability { get; }

        public double? CriticalValue { get; }

        private static double? ChiSquaredProbability(TestStatisticType type, double value, int? degreesOfFreedom)
        {
            if (type != TestStatisticType.ChiSquared || degreesOfFreedom is not > 0 || double.IsNaN(value))
            {
                return null;
            }

            return value <= 0 ? 1 : Distributions.UpperIncompleteGammaRegularized(degreesOfFreedom.Value / 2.0, value / 2);
        }
    }
}
