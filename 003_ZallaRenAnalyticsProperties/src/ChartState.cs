/*
 * Positional record holding a chart's horizontal time range, horizontal value range, and main and
 * alternate scale ranges.
 */
namespace ZallaRen.AnalyticsProperties {
    using ZallaRen.Common.Entities;

    public sealed record ChartState(PointInTime HorizontalScaleStart, PointInTime HorizontalScaleEnd, double HorizontalValueScaleStart, double HorizontalValueScaleEnd, double MainScaleStart, double MainScaleEnd, double AlternateScaleStart, double AlternateScaleEnd) {
    }

}
