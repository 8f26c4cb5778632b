using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Represents an index calculator that balances using series weights
    /// </summary>
    public sealed class MarketCapWeightIndexCalculator : SeriesWeightIndexCalculator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarketCapWeightIndexCalculator"/> type
        /// </summary>
        /// <param name="properties">The index builder analysis properties</param>
        public MarketCapWeightIndexCalculator(IndexBuilderProperties properties)
            : base(properties)
        {
        }

        /// <summary>
        /// Initializes the calculator
        /// </summary>
        /// <param name="includedSeries">The series to include</param>
        /// <param name="weightSeries">The weight series</param>
        /// <param name="customWeights">The custom weights</param>
        /// <param name="metaAttributes">The meta attributes</param>
        public override void Initialize(IReadOnlyList<IndexBuilderComponent> includedSeries, IReadOnlyList<IndexBuilderComponent> weightSeries, IReadOnlyList<Pair<int, List<double>>> customWeights, MetaAttributeCollection metaAttributes)
        {
            // The included series are passed as their own weight series. Each constituent is
            // therefore weighted by its own values, and the weightSeries argument is ignored.
            base.Initialize(includedSeries, includedSeries, customWeights, metaAttributes);
        }

        /// <summary>
        /// Gets the analysis legend description
        /// </summary>
        public override string AnalysisLegendDescription => "index market cap weights";

        /// <summary>
        /// Gets a value indicating if the calculator uses the weight series
        /// </summary>
        public override bool UsesWeightSeries => false;
    }
}
