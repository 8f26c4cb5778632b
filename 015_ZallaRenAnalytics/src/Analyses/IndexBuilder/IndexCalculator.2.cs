using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Numerics;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Represents an index calculator
    /// </summary>
    public abstract class IndexCalculator
    {
        /// <summary>
        /// Gets the analysis legend description
        /// </summary>
        public abstract string AnalysisLegendDescription { get; }

        /// <summary>
        /// Gets a value indicating if the calculator uses the weight series
        /// </summary>
        public abstract bool UsesWeightSeries { get; }

        /// <summary>
        /// Calculates the possible start and end index in the given calendar for this operation using the given series
        /// </summary>
        /// <param name="calendar">The calendar to use</param>
        /// <param name="startShortest">Use the shortest series to determine the start index or use the longest series</param>
        /// <param name="endShortest">Use the shortest series to determine the end index or use the longest series</param>
        /// <returns>The possible start and end index within the given calendar</returns>
        public abstract Pair<int, int> CalculateRange(SeriesCalendar calendar, bool startShortest, bool endShortest);

        /// <summary>
        /// Calculates the index between start and end
        /// </summary>
        /// <param name="calendar">The calendar the index should be calculated in</param>
        /// <param name="startIndex">The start index to use for the calculations</param>
        /// <param name="endIndex">The end index to use for the calculations</param>
        /// <param name="coordinator">The coordinator</param>
        public abstract void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator);
        
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexCalculator"/> type
        /// </summary>
        /// <param name="properties">The index builder analysis properties</param>
        protected IndexCalculator(IndexBuilderProperties properties)
        {
            // The properties are fixed for the calculator's lifetime. A change of properties
            // therefore needs a new calculator instance.
            Properties = properties;
        }
        
        /// <summary>
        /// Initializes the calculator
        /// </summary>
        /// <param name="includedSeries">The series to include</param>
        /// <param name="weightSeries">The weight series</param>
        /// <param name="customWeights">The custom weights</param>
        /// <param name="metaAttributes">The meta attributes</param>
        public virtual void Initialize(
            IReadOnlyList<IndexBuilderComponent> includedSeries,
            IReadOnlyList<IndexBuilderComponent> weightSeries,
            IReadOnlyList<Pair<int, List<double>>> customWeights,
            MetaAttributeCollection metaAttributes)
        {
            // Overrides must call this base method. Otherwise IsInitialized stays false and
            // CalculateRange, Calculate and ActiveSeries throw InvalidOperationException.
            MetaAttributes = metaAttributes;
            IsInitialized = true;
        }

        /// <summary>
        /// Gets the index builder properties
        /// </summary>
        protected IndexBuilderProperties Properties { get; }

        /// <summary>
        /// Gets the meta attributes
        /// </summary>
        protected MetaAttributeCollection MetaAttributes { get; private set; } = default!;

        /// <summary>
        /// Gets a value indicating whether the calculator is initialized
        /// </summary>
        protected bool IsInitialized { get; private set; }

        /// <summary>
        /// Gets the calculated index
        /// </summary>
        public Series IndexSeries { get; protected set; } = default!;

        /// <summary>
        /// Checks if the given number is zero
        /// </summary>
        /// <param name="number">The number to check</param>
        /// <returns><see langword="true"/> If the number is approximately zero, otherwise <see langword="false"/></returns>
        protected static bool IsZero(double number)
        {
            // The comparison is approximate, so tiny weight sums left by floating point rounding
            // count as zero. This matters in the divisions that follow in the derived calculators.
            return NumericalUtilities.AreValuesApproximatelyEqual(number, 0.0);
        }
    }
}
