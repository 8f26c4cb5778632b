using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Calculator used to post an error message instead of a result.
    /// </summary>
    public sealed class ErrorIndexCalculator : IndexCalculator
    {
        private readonly string m_errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorIndexCalculator"/> class.
        /// </summary>
        public ErrorIndexCalculator(string errorMessage)
            : base(null)
        {
            // Stored so Calculate can raise it; the base gets no properties.
            m_errorMessage = errorMessage;
        }

        /// <inheritdoc />
        public override string AnalysisLegendDescription
        {
            get { return string.Empty; }
        }

        /// <inheritdoc />
        public override bool UsesWeightSeries
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override Pair<int, int> CalculateRange(SeriesCalendar calendar, bool startShortest, bool endShortest)
        {
            // An empty range at the calendar start, so callers still reach Calculate, which
            // reports the error.
            return Pair.Create(calendar.StartIndex, calendar.StartIndex);
        }

        /// <inheritdoc />
        public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
        {
            throw new CalculationException(m_errorMessage);
        }
    }
}
