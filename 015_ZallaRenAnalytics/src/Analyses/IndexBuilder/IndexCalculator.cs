/*
 * Base for index calculators. Initialize must run first: it stores the meta attributes and marks
 * the calculator ready. After that, subclasses compute a valid index range with CalculateRange and
 * fill IndexSeries with Calculate. Subclasses override Initialize to capture their input series
 * and call this base version.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Numerics;

namespace ZallaRen.Analytics.Analyses.IndexBuilder {
    public abstract class IndexCalculator {
        protected IndexCalculator( IndexBuilderProperties properties ) {
            Properties = properties;
        }

        /// <summary>
        /// Derived overrides call this first. It keeps only metaAttributes and sets IsInitialized,
        /// and it ignores the series lists.
        /// </summary>
        public virtual void Initialize(
            IReadOnlyList<IndexBuilderComponent> includedSeries,
            IReadOnlyList<IndexBuilderComponent> weightSeries,
            IReadOnlyList<Pair<int, List<double>>> customWeights,
            MetaAttributeCollection metaAttributes ) {
            MetaAttributes = metaAttributes;
            IsInitialized = true;
        }

        protected IndexBuilderProperties Properties { get; }

        protected MetaAttributeCollection MetaAttributes { get; private set; }

        public abstract Pair<int, int> CalculateRange( SeriesCalendar calendar, bool startShortest, bool endShortest );

        public abstract void Calculate(
            SeriesCalendar calendar,
            int startIndex,
            int endIndex,
            ICalculationCoordinator coordinator );

        protected bool IsInitialized { get; private set; }
        public Series IndexSeries { get; protected set; }

        public abstract string AnalysisLegendDescription { get; }

        public abstract bool UsesWeightSeries { get; }

        /// <summary>
        /// Uses approximate equality rather than == so that floating-point rounding remainders can
        /// count as zero.
        /// </summary>
        protected static bool IsZero( double number ) {
            return NumericalUtilities.AreValuesApproximatelyEqual( number, 0.0 );
        }
    }
}
