/*
 * Draws one series of a time chart as vertical bars, placed beside the other series that share
 * each time slot. CalculateBarMeasurements turns the time axis range, the group and graph margins,
 * the series count and this series' index into per-slot pixel offsets and a bar width. The
 * rendering, value-offset and hover-measurement overrides all read those numbers.
 * CacheDefiningGeometry builds two frozen stream geometries, one for actual and one for forecast
 * observations. When bars are narrower than a pixel, it merges runs of time slots into single
 * bars, and it fills a hover record when an SVG transformer is attached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.Common.Charts;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Controls.Chart;
using ZallaRen.WpfClient.Svg.Interactive;
using ZallaRen.WpfClient.Svg.Interactive.TimeChart;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Chart;

/// <summary>
/// A bar series inside a time chart, anchored to the value axis origin through IAnchoredToOrigin.
/// </summary>
public sealed class BarSubGraph : AreaSubGraphShape, IAnchoredToOrigin
{
    #region Constructors & Destructors

    public BarSubGraph()
    : base(new BarLegendItem(), new BarLegendItem())
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Read from the attached property on BelnetorChart for this element; when true, the sub-pixel
    /// merging path in CacheDefiningGeometry is skipped and every slot gets its own bar.
    /// </summary>
    public bool IsBackgroundRender => BelnetorChart.GetIsBackgroundRender(this);

    #endregion

    public override void SetupBindings()
    {
        // Base bindings are set first; then fill, stroke and thickness for actual and forecast
        // bars are bound to the data context's Actual* properties, with colours turned into
        // brushes by the converters.
        base.SetupBindings();
        SetBinding(FillProperty, new Binding("ActualGradientColor") { Converter = GlyphBrushConverter.Instance });
        SetBinding(StrokeProperty, new Binding("ActualBorderColor") { Converter = ColorToSolidColorBrushConverter.Instance });
        SetBinding(StrokeThicknessProperty, new Binding("ActualBorderWidth"));
        SetBinding(ForecastFillProperty, new Binding("ActualForecastGradientColor") { Converter = GlyphBrushConverter.Instance });
        SetBinding(ForecastStrokeProperty, new Binding("ActualForecastBorderColor") { Converter = ColorToSolidColorBrushConverter.Instance });
        SetBinding(ForecastStrokeThicknessProperty, new Binding("ActualForecastBorderWidth"));
    }

    /// <summary>
    /// Pixel layout of one time slot for this series, relative to the slot's left edge, except
    /// MinimumX, which is the x of the first slot. A NaN StepX marks that no layout could be made.
    /// </summary>
    private struct BarMeasurements
    {
        public double GroupOffset;
        /// <summary>
        /// Horizontal centre of this series' bar inside a slot: with GroupOffset 1, BarOffset 4.5
        /// and BarWidth 3 it is 7.
        /// </summary>
        public double BarCenterOffset => GroupOffset + BarOffset + BarWidth / 2;
        public double StepX;
        public double BarWidth;
        public double BarOffset;
        public double MinimumX;
    }

    /// <summary>
    /// Returns NaN measurements when there is no series, no axis or no data, clearing the geometry
    /// as well, or when the axis maps the range to no width; GroupOffset stays 0 in those results.
    /// </summary>
    private BarMeasurements CalculateBarMeasurements()
    {
        var timeAxis = TimeAxis;
        if (DataSeries is null || timeAxis is null || !timeAxis.Range.HasData)
        {
            ClearDefiningGeometry();
            return new BarMeasurements { StepX = double.NaN, BarOffset = double.NaN, BarWidth = double.NaN, MinimumX = double.NaN };
        }

        var range = timeAxis.Range;
        int minimumTime = range.Minimum;
        int maximumTime = range.Maximum;
        double plotAreaMin = timeAxis.GetPlotAreaCoordinate(minimumTime);
        // Takes the coordinate of maximum + 1 so the last time slot gets its full width; with min
        // 0 and max 9 mapped to 0..100, StepX is 100 / 10 = 10.
        double plotAreaMax = timeAxis.GetPlotAreaCoordinate(maximumTime + 1);
        if (plotAreaMin >= plotAreaMax)
        {
            return new BarMeasurements { StepX = double.NaN, BarOffset = double.NaN, BarWidth = double.NaN, MinimumX = double.NaN };
        }

        var stepX = (plotAreaMax - plotAreaMin) / (maximumTime - minimumTime + 1);
        // GroupMargin is a fraction of the slot and is at least one pixel when positive: 0.2 of 10
        // gives 2. It is dropped if it would leave under a pixel for the bars.
        var groupMargin = GroupMargin <= 0 ? 0 : Math.Max(stepX * GroupMargin, 1);
        if (stepX - groupMargin < 1)
        {
            groupMargin = 0;
        }
        // Slot space left after the group margin is split evenly among GraphCount series, (10 - 2)
        // / 2 = 4; if that is under a pixel, the group margin is given up and the whole slot is
        // split.
        var unitStep = (stepX - groupMargin) / GraphCount;
        if (unitStep < 1)
        {
            groupMargin = 0;
            unitStep = stepX / GraphCount;
        }
        // GraphMargin works the same way within each series' share: 0.25 of 4 gives 1, leaving a
        // BarWidth of 3. If the margin leaves under a pixel, the bar fills its whole share with no
        // inset.
        var graphMargin = GraphMargin <= 0 ? 0 : Math.Max(unitStep * GraphMargin, 1);
        var barTightWithMargin = unitStep - graphMargin < 1;
        var barWidth = barTightWithMargin ? unitStep : unitStep - graphMargin;
        // Skips the shares of the series before this one and centres the bar in its own share:
        // GraphIndex 1 gives 4 + 0.5 = 4.5.
        var barOffset = unitStep * GraphIndex + (barTightWithMargin ? 0 : graphMargin / 2);

        return new BarMeasurements
        {
            StepX = stepX,
            GroupOffset = groupMargin / 2,
            BarOffset = barOffset,
            BarWidth = barWidth,
            MinimumX = plotAreaMin
        };
    }

    /// <summary>
    /// Rebuilds the bar geometries for the given size; with no measurements or no value axis, the
    /// geometry is cleared and nothing is drawn.
    /// </summary>
    protected override void CacheDefiningGeometry(Size finalSize)
    {
        var valueAxis = ValueAxis;
        var measurements = CalculateBarMeasurements();

        if (double.IsNaN(measurements.StepX) || valueAxis is null)
        {
            ClearDefiningGeometry();
            return;
        }
        var dataSeries = DataSeries;
        var timeAxis = TimeAxis;
        double plotAreaHeight = finalSize.Height;

        // Y of the value axis origin, converted by subtracting the axis coordinate from the
        // height, as all y values here are; bars grow away from this line. With no origin the
        // baseline is NaN.
        double baseline = plotAreaHeight - valueAxis.GetPlotAreaCoordinate(valueAxis.Origin ?? double.NaN);

        int min = timeAxis.Range.Minimum;
        int max = timeAxis.Range.Maximum;

        var strokeThickness = StrokeThickness;
        // A stroke wider than half the bar would swallow it, so the outline is dropped and
        // RenderWithBorderAsFill is set instead.
        if (strokeThickness > measurements.BarWidth / 2)
        {
            strokeThickness = 0;
            RenderWithBorderAsFill = true;
        }
        else
        {
            RenderWithBorderAsFill = false;
        }
        // Each rectangle is inset by half the stroke so the outline stays within the bar's bounds.
        var strokeOffset = strokeThickness / 2;

        // Forecast bars get the same check against their own stroke thickness.
        var forecastStrokeThickness = ForecastStrokeThickness;
        if (forecastStrokeThickness > measurements.BarWidth / 2)
        {
            forecastStrokeThickness = 0;
            RenderForecastWithBorderAsFill = true;
        }
        else
        {
            RenderForecastWithBorderAsFill = false;
        }
        var forecastStrokeOffset = forecastStrokeThickness / 2;

        var coordinateCalculator = valueAxis.GetCoordinateCalculator(finalSize.Height);

        StreamGeometry defining = new StreamGeometry();
        StreamGeometry forecastGeometry = new StreamGeometry();

        var observations = dataSeries.Observations;
        // When a window over the range is available, it is indexed from min; otherwise the full
        // observation list is indexed by time directly.
        var hasObservationWindow = ChartObservationSpanHelper.TryGetWindow(observations, min, max, out var observationWindow);
        // These stay false unless a bar is drawn, which decides whether a geometry or
        // EmptyGeometry is set at the end.
        bool isFilled = false;
        bool isForecastFilled = false;
        MetaGraph metaGraph = null;
        // Hover data is recorded only when an SVG transformer is attached and the data context is
        // a TimeChartSubGraphViewProperties.
        if (GetSvgTransformer.TryGet(this, out var transformer) && DataContext is TimeChartSubGraphViewProperties subGraphViewProperties)
        {
            SvgMetaInfo.Set(this, metaGraph = new MetaGraph(transformer, subGraphViewProperties));
        }

        if (coordinateCalculator != null)
        {
            // optimisation in the case of large numbers of observations
            if (measurements.BarWidth < 1 && !IsBackgroundRender)
            {
                // Groups enough slots to fill about one pixel: a BarWidth of 0.25 gives chunks of
                // 4, each drawn as one bar spanning the highest and lowest value in it.
                int chunkSize = (int)Math.Ceiling(1d / measurements.BarWidth);
                using var defininingCtx = defining.Open();
                using var forecastCtx = forecastGeometry.Open();

                var points = new Point[3];
                // The inner loop advances i itself, so each pass of this loop handles one chunk.
                for (int i = min; i <= max; i++)
                {
                    ObservationValue? maximum = null;
                    ObservationValue? minimum = null;
                    bool? isForecast = null;
                    int start = i;
                    int end = i + chunkSize - 1;

                    bool hasData = false;
                    int offset = 0;
                    int contiguous = 0;
                    // Stops at the chunk end, at max, or before the first observation whose
                    // forecast flag differs from the chunk's first, so one bar never mixes actual
                    // and forecast data.
                    for (; i <= end && i <= max; i++)
                    {
                        var observation = hasObservationWindow ? observationWindow[i - min] : observations[i];
                        if (isForecast is { } fc)
                        {
                            if (observation.IsForecast != fc)
                            {
                                break;
                            }
                        }
                        else
                        {
                            isForecast = observation.IsForecast;
                        }

                        // offset counts slots from the first non-missing observation onward, and
                        // contiguous counts the missing ones since the last value; leading missing
                        // observations move start forward instead.
                        if (hasData)
                        {
                            offset++;
                            if (observation.IsMissing)
                            {
                                contiguous++;
                                continue;
                            }
                        }
                        else
                        {
                            if (observation.IsMissing)
                            {
                                start++;
                                continue;
                            }
                            offset = 1; // always count first point
                            hasData = true;
                        }
                        contiguous = 0;

                        if (maximum is null || observation > maximum)
                        {
                            maximum = observation;
                        }
                        if (minimum is null || observation < minimum)
                        {
                            minimum = observation;
                        }
                    }
                    // After a break, i is still on the unprocessed observation, so the outer i++
                    // returns to it and it starts the next chunk.
                    i--; // correct from loop going one too far

                    // A chunk made only of missing observations draws nothing.
                    if (minimum is null || maximum is null || isForecast is null)
                    {
                        continue;
                    }

                    // Trailing missing slots are dropped, so a chunk with values only in the first
                    // two of its four slots spans 2 slots.
                    offset -= contiguous;
                    // The bar top is the chunk maximum, or the baseline when that maximum is not
                    // above zero or maps to NaN; bottomY is the mirror case for the minimum, so
                    // each bar includes the baseline.
                    double topY = maximum.Value.ValueAsZeroIfMissing <= 0
                        ? baseline
                        : (coordinateCalculator.GetPlotAreaCoordinate(maximum.Value.Value) is var height0 && double.IsNaN(height0) ? baseline : plotAreaHeight - height0);
                    double bottomY = minimum.Value.ValueAsZeroIfMissing >= 0
                        ? baseline
                        : (coordinateCalculator.GetPlotAreaCoordinate(minimum.Value.Value) is var height1 && double.IsNaN(height1) ? baseline : plotAreaHeight - height1);
                    double actualStroke;
                    StreamGeometryContext c;
                    // Forecast chunks go to the forecast geometry with the forecast stroke inset,
                    // and the matching filled flag is set.
                    if (isForecast.Value)
                    {
                        actualStroke = forecastStrokeOffset;
                        c = forecastCtx;
                        isForecastFilled = true;
                    }
                    else
                    {
                        actualStroke = strokeOffset;
                        c = defininingCtx;
                        isFilled = true;
                    }

                    // left is measured from the chunk's first non-missing slot, start; the bar's
                    // width is BarWidth multiplied by offset, less the stroke inset.
                    double left = measurements.MinimumX + measurements.StepX * (start - min) + measurements.GroupOffset + measurements.BarOffset * offset;
                    var startPoint = new Point(left + actualStroke, topY + actualStroke);
                    double right = left + measurements.BarWidth * offset - actualStroke;
                    points[0] = new Point(right, startPoint.Y);
                    points[1] = new Point(right, bottomY - actualStroke);
                    points[2] = new Point(startPoint.X, bottomY - actualStroke);
                    // The hover entry uses the bar's top-left and bottom-right corners, the last
                    // index of the chunk and the chunk maximum.
                    if (metaGraph is not null)
                    {
                        if (metaGraph.ShowValuesOnHover)
                        {
                            metaGraph.AddPoint(startPoint, points[1], i, isForecast.Value, maximum.Value.Value);
                        }
                        metaGraph.HasElement = true;
                    }
                    // Don't bother adding a move segment, because StartFigure makes it redundant in a flat context
                    c.BeginFigure(startPoint, isFilled: true, isClosed: true);
                    // Don't bother adding a line segment, because we already specify IsClosed = true above
                    c.PolyLineTo(points, isStroked: true, isSmoothJoin: false);
                }
            }
            else
            {
                using var defininingCtx = defining.Open();
                using var forecastCtx = forecastGeometry.Open();

                var points = new Point[3];
                // One bar per slot; an observation whose value maps to NaN is skipped.
                for (int i = min; i <= max; i++)
                {
                    var observation = hasObservationWindow ? observationWindow[i - min] : observations[i];
                    var height = coordinateCalculator.GetPlotAreaCoordinate(observation.Value);
                    if (double.IsNaN(height))
                    {
                        continue;
                    }
                    double actualStroke;
                    StreamGeometryContext c;
                    if (observation.IsForecast)
                    {
                        actualStroke = forecastStrokeOffset;
                        c = forecastCtx;
                        isForecastFilled = true;
                    }
                    else
                    {
                        actualStroke = strokeOffset;
                        c = defininingCtx;
                        isFilled = true;
                    }

                    double topHeight;
                    double baseHeight;
                    // Negative values hang from the baseline down to the value, while others rise
                    // from the baseline up to the value.
                    if (observation.Value < 0.0D)
                    {
                        topHeight = baseline;
                        baseHeight = plotAreaHeight - height;
                    }
                    else
                    {
                        topHeight = plotAreaHeight - height;
                        baseHeight = baseline;
                    }
                    // With StepX 10, GroupOffset 1, BarOffset 4.5 and i - min = 3, the bar runs
                    // from x 35.5 to 38.5 before the stroke inset.
                    double left = measurements.MinimumX + measurements.StepX * (i - min) + measurements.GroupOffset + measurements.BarOffset;
                    var startPoint = new Point(left + actualStroke, topHeight + actualStroke);
                    points[0] = new Point(left + measurements.BarWidth - actualStroke, startPoint.Y);
                    points[1] = new Point(left + measurements.BarWidth - actualStroke, baseHeight - actualStroke);
                    points[2] = new Point(startPoint.X, baseHeight - actualStroke);
                    if (metaGraph is not null)
                    {
                        if (metaGraph.ShowValuesOnHover)
                        {
                            metaGraph.AddPoint(startPoint, points[1], i, observation.IsForecast, observation.Value);
                        }
                        metaGraph.HasElement = true;
                    }
                    // Don't bother adding a move segment, because StartFigure makes it redundant in a flat context
                    c.BeginFigure(startPoint, isFilled: true, isClosed: true);
                    // Don't bother adding a line segment, because we already specify IsClosed = true above
                    c.PolyLineTo(points, isStroked: true, isSmoothJoin: false);
                }
            }
        }

        // Each geometry is frozen before being handed over, so it can no longer change; when
        // nothing was drawn, EmptyGeometry is set instead.
        if (isFilled)
        {
            defining.Freeze();
            SetDefiningGeometry(defining);

        }
        else
        {
            SetDefiningGeometry(EmptyGeometry);
        }
        if (isForecastFilled)
        {
            forecastGeometry.Freeze();
            SetDefiningForecastGeometry(forecastGeometry);
        }
        else
        {
            SetDefiningForecastGeometry(EmptyGeometry);
        }
    }

    /// <summary>
    /// Selection text for this graph, formatted with the current culture.
    /// </summary>
    protected override string FormatSelectionText(object title) => string.Format(CultureInfo.CurrentCulture, "Column graph '{0}'", title);

    /// <summary>Returns amount of white space required for bars.</summary>
    public override IEnumerable<PixelSize> GetPixelMargins(CoordinateCalculator<double> coordinateCalculator, DataRange<double> dataRange, IValueSizeConsumer<double> consumer) => Enumerable.Empty<PixelSize>();
    /// <summary>
    /// Bars add no pixel margin around the value range, so both margin queries report nothing.
    /// </summary>
    public override double GetMaximumPixelMargin(IValueSizeConsumer<double> consumer) => 0;

    /// <summary>
    /// Bars are anchored to the value axis, whose origin gives the baseline used when drawing.
    /// </summary>
    IRangeAxis<double> IAnchoredToOrigin.AnchoredAxis => ValueAxis;
    /// <summary>
    /// Value labels are placed at the centre of this series' bar within a slot.
    /// </summary>
    protected override double CalculateValueOffset() => CalculateBarMeasurements().BarCenterOffset;
    protected override (double offset, double halfWidth, double halfHeight) CalculateValueMeasurements()
    {
        var measurements = CalculateBarMeasurements();
        // Returns the bar centre offset, with BarWidth given for both the half-width and the
        // half-height.
        return (offset: measurements.BarCenterOffset, halfWidth: measurements.BarWidth, halfHeight: measurements.BarWidth);
    }

}
