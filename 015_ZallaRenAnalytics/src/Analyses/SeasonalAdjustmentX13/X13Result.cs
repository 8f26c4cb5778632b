/*
 * Holds the four component series from a seasonal adjustment, the optional HTML report, and
 * whether the result may be cached, which defaults to false.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public sealed record X13Result(ObservationValueCollection AdjustedValues, ObservationValueCollection TrendValues,
                                   ObservationValueCollection SeasonalComponentValues,
                                   ObservationValueCollection IrregularComponentValues,
                                   X13PartialHtmlReport? Report, bool IsCacheable = false);
}
