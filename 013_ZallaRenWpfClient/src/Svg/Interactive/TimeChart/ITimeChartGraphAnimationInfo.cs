/*
 * Animation timing for a time chart graph: delay and duration as doubles, an animate-when state,
 * and the stop delay and stop animation as TimeSpans.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.WpfClient.Svg.Interactive.TimeChart
{
    public interface ITimeChartGraphAnimationInfo
    {
        double ActualAnimationDelay { get; }
        double ActualAnimationDuration { get; }
        AnimateWhenState ActualAnimateState { get; }
        TimeSpan AnimationStopDelay { get; }
        TimeSpan AnimationStopAnimation { get; }
    }
}
