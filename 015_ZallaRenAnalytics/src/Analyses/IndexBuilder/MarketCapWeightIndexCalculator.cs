/*
 * Market-cap weighting reuses the series-weight index calculation but passes the included series
 * as their own weight series, so each component is weighted by its own values whenever weights are
 * computed. No separate weight series is needed, which is why UsesWeightSeries is false.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder {
    public sealed class MarketCapWeightIndexCalculator : SeriesWeightIndexCalculator {
        public MarketCapWeightIndexCalculator( IndexBuilderProperties properties ) : base( properties ) {
        }

        public override void Initialize(
            IReadOnlyList<IndexBuilderComponent> includedSeries,
            IReadOnlyList<IndexBuilderComponent> weightSeries,
            IReadOnlyList<Pair<int, List<double>>> customWeights,
            MetaAttributeCollection metaAttributes ) {
            base.Initialize( includedSeries, includedSeries, customWeights, metaAttributes );
        }

        public override string AnalysisLegendDescription => "index market cap weights";

        public override bool UsesWeightSeries => false;
    }
}
