/*
 * Draws one column-chart series as bars. For each time slot on the calendar axis it builds a
 * rectangle from the value-axis origin to the observation. Real and forecast observations go into
 * two separate frozen geometries, and each has its own fill, stroke and thickness.
 * CalculateBarMeasurements converts the visible time range into a pixel slot width and this
 * series' horizontal place among GraphCount side-by-side series; both geometry building and the
 * value-offset queries reuse it. When a bar would be under one pixel wide, consecutive slots are
 * merged into one bar covering their minimum-to-maximum range, and drawn bars can be recorded in a
 * MetaGraph for SVG hover.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ZallaRen.WpfClient.Controls.Chart;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Svg;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common.Charts;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Svg.Interactive;
using ZallaRen.WpfClient.Svg.Interactive.TimeChart;
using System.Globalization;

namespace ZallaRen.WpfClient.Chart
{
	/// <summary>
	/// Implements IAnchoredToOrigin through ValueAxis, since every bar runs from the value axis
	/// origin to its value.
	/// </summary>
	public sealed class BarSubGraph : AreaSubGraphShape, Controls.Chart.IAnchoredToOrigin
	{
		public BarSubGraph()
			:base(new BarLegendItem(), new BarLegendItem())
		{
		}

		public bool IsBackgroundRender
		{
			get
			{
				// Read from an attached property on this element; when true, the sub-pixel
				// aggregation path is skipped and bars are drawn one per slot even if narrower
				// than a pixel.
				return BelnetorChart.GetIsBackgroundRender(this);
			}
		}

		public override void SetupBindings()
		{
			base.SetupBindings();

			// Fill, stroke and thickness come from the data context's Actual* properties, with
			// converters turning colors into brushes.
			SetBinding(FillProperty, new Binding("ActualGradientColor") { Converter = GlyphBrushConverter.Instance });
			SetBinding(StrokeProperty, new Binding("ActualBorderColor") { Converter = ColorToSolidColorBrushConverter.Instance });
			SetBinding(StrokeThicknessProperty, new Binding("ActualBorderWidth"));

			// Forecast bars get their own set of bindings, so they can be styled apart from real
			// data.
			SetBinding(ForecastFillProperty, new Binding("ActualForecastGradientColor") { Converter = GlyphBrushConverter.Instance });
			SetBinding(ForecastStrokeProperty, new Binding("ActualForecastBorderColor") { Converter = ColorToSolidColorBrushConverter.Instance });
			SetBinding(ForecastStrokeThicknessProperty, new Binding("ActualForecastBorderWidth"));
		}

		/// <summary>
		/// Horizontal layout of this series' bars in pixels: StepX is one time slot, GroupOffset
		/// half the gap between slots, BarOffset this series' start inside its slot, and MinimumX
		/// the left edge of the first slot.
		/// </summary>
		private struct BarMeasurements
		{
			public double GroupOffset;
			public double StepX;
			public double BarWidth;
			public double BarOffset;

			public double MinimumX;

			public double BarCenterOffset => GroupOffset + BarOffset + BarWidth / 2;
		}
		/// <summary>
		/// Example: a range of 0 to 9 plotted from 0 to 100 pixels gives StepX 10. GroupMargin 0.2
		/// makes a gap of 2, and GraphCount 2 gives a bar width of 4. GraphMargin 0.25 makes a
		/// 1-pixel gap, so GraphIndex 1 gets BarWidth 3, BarOffset 4.5 and GroupOffset 1. An empty
		/// or inverted range returns NaN fields.
		/// </summary>
		private BarMeasurements CalculateBarMeasurements()
		{
			IRangeAxis<int> calendarAxis = TimeAxis;

			if (DataSeries != null && calendarAxis != null && calendarAxis.Range.HasData)
			{
				// Retrieve start and stop of plottable timerange
				int startTime = calendarAxis.Range.Minimum;
				int stopTime = calendarAxis.Range.Maximum;

				// get origin points in pixels
				double startX = calendarAxis.GetPlotAreaCoordinate(startTime);
				// Using stopTime + 1 gives the right edge of the last slot, so the last value also
				// gets a full slot width.
				double stopX = calendarAxis.GetPlotAreaCoordinate(stopTime + 1);

				// sanity / abort
				if (startX >= stopX)
					return new BarMeasurements { StepX = double.NaN, BarOffset = double.NaN, BarWidth = double.NaN, MinimumX = double.NaN };

				// calculate available space
				double stepX = (stopX - startX) / (stopTime - startTime + 1);

				// The gap between slot groups is at least one pixel when enabled, and it is
				// dropped when it would leave under a pixel for the bars.
				double groupMargin = GroupMargin <= 0.0 ? 0.0 : Math.Max(stepX * GroupMargin, 1); // extra space between groups
				if (stepX - groupMargin < 1)
					groupMargin = 0;
				double barWidth = (stepX - groupMargin) / GraphCount; // width of bars, distributed evenly between graphs
				// If bars still fall under a pixel, all margin is given up; the width may stay
				// below 1, which CacheDefiningGeometry handles by aggregating slots.
				if (barWidth < 1)
				{
					groupMargin = 0;
					barWidth = stepX / GraphCount;
				}

				double graphMargin = GraphMargin <= 0.0 ? 0.0 : Math.Max(barWidth * GraphMargin, 1); // extra space between bars for different graphs

				bool noBarMargin = barWidth - graphMargin < 1;
				double barWidthMinusMargin = noBarMargin ? barWidth : (barWidth - graphMargin);
				// Series sit side by side by GraphIndex, and half the graph margin goes on the
				// left so the gap is centered.
				double barOffset = barWidth * GraphIndex + (noBarMargin ? 0 : graphMargin / 2);

				return new BarMeasurements
				{
					StepX = stepX,
					GroupOffset = groupMargin / 2,
					BarOffset = barOffset,
					BarWidth = barWidthMinusMargin,
					MinimumX = startX,
				};
			}
			else
			{
				// With no series or an empty axis range, the cached geometry is also cleared here,
				// even when the call comes from CalculateValueOffset.
				ClearDefiningGeometry();
				return new BarMeasurements { StepX = double.NaN, BarOffset = double.NaN, BarWidth = double.NaN, MinimumX = double.NaN };
			}
		}

		protected override void CacheDefiningGeometry(Size finalSize)
		{
			// declare variables
			var valueAxis = ValueAxis;
			BarMeasurements barMeasurements = CalculateBarMeasurements();

			// abort if there is no data
			if (double.IsNaN(barMeasurements.StepX) || valueAxis == null)
			{
				ClearDefiningGeometry();
				return;
			}

			Series series = DataSeries;
			ICalendarAxis calendarAxis = TimeAxis;

			double actualHeight = finalSize.Height;
			// Value-axis coordinates grow upward while WPF y grows downward, so each coordinate is
			// subtracted from the height; an axis without an origin gives NaN.
			double originAxisPixel = actualHeight - valueAxis.GetPlotAreaCoordinate(valueAxis.Origin ?? double.NaN);
			double clippedOrigin = originAxisPixel;
			
			int startTime = calendarAxis.Range.Minimum;
			int stopTime = calendarAxis.Range.Maximum;
			
			// calculate border thickness
			double strokeThickness = StrokeThickness;
			// A stroke wider than half the bar would overlap itself, so the stroke is dropped and
			// the bar is rendered with the border as fill.
			if (strokeThickness > barMeasurements.BarWidth / 2)
			{
				strokeThickness = 0;
				RenderWithBorderAsFill = true;
			}
			else
			{
				RenderWithBorderAsFill = false;
			}
			// Corners are inset by half the stroke, so the stroke is drawn inside the bar's
			// bounds.
			double strokePixelMargin = strokeThickness / 2;
			
			double forecastStrokeThickness = ForecastStrokeThickness;
			if (forecastStrokeThickness > barMeasurements.BarWidth / 2)
			{
				forecastStrokeThickness = 0;
				RenderForecastWithBorderAsFill = true;
			}
			else
			{
				RenderForecastWithBorderAsFill = false;
			}
			double forecastStrokePixelMargin = forecastStrokeThickness / 2;
			
			// calculate drawing regime
			CoordinateCalculator<double> coordinateCalculator = valueAxis.GetCoordinateCalculator(finalSize.Height);

			// initialize geometries
			StreamGeometry geometry = new StreamGeometry();
			StreamGeometry forecastGeometry = new StreamGeometry();

			// track whether real data and / or forecast data is present
			bool hasRealData = false;
			bool hasForecastData = false;

			// prepare to capture mouse detection geometry
			MetaGraph graph = null;
			SvgTransformer svgTransformer;
			// Hover data is gathered only when an SVG transformer is attached and the data context
			// is TimeChartSubGraphViewProperties.
			if (GetSvgTransformer.TryGet(this, out svgTransformer))
			{
				var dataContext = DataContext as TimeChartSubGraphViewProperties;
				if (dataContext != null)
				{
					SvgMetaInfo.Set(this, graph = new MetaGraph(svgTransformer, dataContext));
				}
			}

			// start figure
			if (coordinateCalculator != null)
			{
				// if pixel / value is less than one, we need to split modelled columns
				if (barMeasurements.BarWidth < 1 && !IsBackgroundRender)
				{
					// Example: a BarWidth of 0.3 gives ceil(3.33) = 4, so up to four slots are
					// merged into one bar at least a pixel wide.
					int aggregateFactor = (int)Math.Ceiling(1 / barMeasurements.BarWidth);

					using (StreamGeometryContext ctx = geometry.Open())
					using (StreamGeometryContext fctx = forecastGeometry.Open())
					{
						Point[] points = new Point[3];
						for (int i = startTime; i <= stopTime; i++)
						{
							// declare min and max value
							ObservationValue? minValue = null;
							ObservationValue? maxValue = null;
							bool? forecast = null;

							// declare aggregate start and stop indices
							int aggregateStart = i;
							int aggregateStop = i + aggregateFactor - 1;

							// declare loop state variables
							int firstAggregateIndex = aggregateStart;
							bool containsData = false;
							int nonMissingCount = 0;
							int aggregateIndex = 0;

							// aggregate values to size
							for (; i <= aggregateStop && i <= stopTime; i++)
							{
								// access current observation
								ObservationValue observation = series.Observations[i];

								// value changed from forecast to real or vice versa
								if (forecast == null)
								{
									forecast = observation.IsForecast;
								}
								else if (forecast != observation.IsForecast)
								{
									// A switch between real and forecast ends the group early, so
									// each bar goes to a single geometry; i stays on the slot that
									// changed and is visited again by the outer loop after the
									// decrement below.
									break;
								}

								if (containsData)
								{
									++aggregateIndex;

									// missing
									if (observation.IsMissing)
									{
										// Missing slots after data are counted in nonMissingCount,
										// which is reset below at each present value, so at the
										// end it holds the trailing missing run to trim.
										++nonMissingCount;
										continue;
									}
								}
								else
								{
									// missing
									if (observation.IsMissing)
									{
										// Leading missing slots move the bar's start to the right
										// instead of being counted.
										++firstAggregateIndex;
										continue;
									}
									else
									{
										++aggregateIndex;
										containsData = true;
									}
								}

								nonMissingCount = 0;

								// update maximum or minimum value
								if (minValue == null || observation < minValue) minValue = observation;
								if (maxValue == null || observation > maxValue) maxValue = observation;
							}

							// don't forget to recalculate "i" since C# for loops don't enjoy modifications
							i = i - 1;

							// only add new line when there is data to show
							if (minValue != null && maxValue != null && forecast != null)
							{
								// do not count ending in missing values
								aggregateIndex -= nonMissingCount;
								aggregateStop -= nonMissingCount;

								// calculate measurements
								double minY;
								// The bar runs from the origin up to the group's maximum when it
								// is positive and down to its minimum when it is negative, so a
								// group with both signs covers both sides.
								if (maxValue.Value.ValueAsZeroIfMissing > 0
									&& !double.IsNaN(coordinateCalculator.GetPlotAreaCoordinate(maxValue.Value.Value)))
								{
									minY = actualHeight - coordinateCalculator.GetPlotAreaCoordinate(maxValue.Value.Value);
								}
								else
								{
									minY = clippedOrigin;
								}

								double maxY;
								if (minValue.Value.ValueAsZeroIfMissing < 0
									&& !double.IsNaN(coordinateCalculator.GetPlotAreaCoordinate(minValue.Value.Value)))
								{
									maxY = actualHeight - coordinateCalculator.GetPlotAreaCoordinate(minValue.Value.Value);
								}
								else
								{
									maxY = clippedOrigin;
								}

								// select destination geometry and stroke thickness
								double marginThickness;
								StreamGeometryContext destinationGeometry;
								if (forecast.Value == true)
								{
									marginThickness = forecastStrokePixelMargin;
									destinationGeometry = fctx;
									hasForecastData = true;
								}
								else
								{
									marginThickness = strokePixelMargin;
									destinationGeometry = ctx;
									hasRealData = true;
								}

								// calculate bar coordinates
								double minX = barMeasurements.MinimumX + barMeasurements.StepX * (firstAggregateIndex - startTime) + barMeasurements.GroupOffset + barMeasurements.BarOffset * aggregateIndex;
								Point first = new Point(minX + marginThickness, minY + marginThickness);
								// The bar spans aggregateIndex bar widths, the count of slots from
								// the first present value to the last one kept.
								double maxX = minX + barMeasurements.BarWidth * aggregateIndex - marginThickness;
								points[0] = new Point(maxX, first.Y);
								points[1] = new Point(maxX, maxY - marginThickness);
								points[2] = new Point(first.X, maxY - marginThickness);

								// add to svg interactivity
								if (graph != null)
								{
									if (graph.ShowValuesOnHover)
									{
										// Here i is the last slot included in the group, and hover
										// shows the group's maximum.
										graph.AddPoint(first, points[1], i, forecast.Value, maxValue.Value.Value);
									}
									graph.HasElement = true;
								}

								// draw bar
								destinationGeometry.BeginFigure(first, true, true);
								destinationGeometry.PolyLineTo(points, true, false);
							}
						}
					}
				}
				else
				{
					// open geometry context
					using (StreamGeometryContext ctx = geometry.Open())
					using (StreamGeometryContext fctx = forecastGeometry.Open())
					{
						Point[] points = new Point[3];

						for (int i = startTime; i <= stopTime; i++)
						{
							// select data point
							ObservationValue observation = series.Observations[i];

							// there is a value for the point in time
							double valueY = coordinateCalculator.GetPlotAreaCoordinate(observation.Value);

							// A NaN coordinate skips the slot, so no bar is drawn for it.
							if (!double.IsNaN(valueY))
							{
								// calculate bar coordinates
								double marginThickness;
								StreamGeometryContext destinationGeometry;
								if (observation.IsForecast)
								{
									marginThickness = forecastStrokePixelMargin;
									destinationGeometry = fctx;
									hasForecastData = true;
								}
								else
								{
									marginThickness = strokePixelMargin;
									destinationGeometry = ctx;
									hasRealData = true;
								}

								double y1, y2;
								// Negative values hang down from the origin; other values rise
								// from the origin to the value.
								if (observation.Value < 0)
								{
									y1 = clippedOrigin;
									y2 = actualHeight - valueY;
								}
								else
								{
									y2 = clippedOrigin;
									y1 = actualHeight - valueY;
								}

								// With the earlier example, slot startTime + 2 starts at 0 + 20 +
								// 1 + 4.5 = 25.5 and spans 3 pixels.
								double minX = barMeasurements.MinimumX + barMeasurements.StepX * (i - startTime) + barMeasurements.GroupOffset + barMeasurements.BarOffset;
								Point first = new Point(minX + marginThickness, y1 + marginThickness);
								points[0] = new Point(minX + barMeasurements.BarWidth - marginThickness, first.Y);
								points[1] = new Point(minX + barMeasurements.BarWidth - marginThickness, y2 - marginThickness);
								points[2] = new Point(first.X, y2 - marginThickness);

								// add to svg interactivity
								if (graph != null)
								{
									if (graph.ShowValuesOnHover)
									{
										int ix = i;
										new PointInTime(Calendar, ix);
										graph.AddPoint(first, points[1], i, observation.IsForecast, observation.Value);
									}
									graph.HasElement = true;
								}

								// draw bar
								destinationGeometry.BeginFigure(first, true, true);
								destinationGeometry.PolyLineTo(points, true, false);
							}
						}
					}
				}
			}

			// freeze and set
			if (hasRealData)
			{
				// Geometry is frozen before it is set; a series without real or forecast bars gets
				// EmptyGeometry for that part.
				geometry.Freeze();
				SetDefiningGeometry(geometry);
			}
			else
			{
				SetDefiningGeometry(EmptyGeometry);
			}

			// freeze and set (forecast)
			if (hasForecastData)
			{
				forecastGeometry.Freeze();
				SetDefiningForecastGeometry(forecastGeometry);
			}
			else
			{
				SetDefiningForecastGeometry(EmptyGeometry);
			}
		}

		protected override string FormatSelectionText(object title)
		{
			return string.Format(CultureInfo.CurrentCulture, "Column graph '{0}'", title);
		}

		/// <summary>
		/// Bars add no pixel padding to the value range.
		/// </summary>
		public override IEnumerable<PixelSize> GetPixelMargins(CoordinateCalculator<double> coordinateCalculator, DataRange<double> dataRange, IValueSizeConsumer<double> consumer)
		{
			return Enumerable.Empty<PixelSize>();
		}

		public override double GetMaximumPixelMargin(IValueSizeConsumer<double> consumer)
		{
			return 0;
		}

        IRangeAxis<double> IAnchoredToOrigin.AnchoredAxis => ValueAxis;

        protected override double CalculateValueOffset()
        {
			// Returns the horizontal center of this series' bar within a slot, for example 7 in
			// the earlier example.
			return CalculateBarMeasurements().BarCenterOffset;
		}

        protected override (double offset, double min, double max) CalculateValueMeasurements()
		{
			var barMeasurements = CalculateBarMeasurements();
			// The bar width is returned as both the minimum and the maximum extent.
			return (barMeasurements.BarCenterOffset, barMeasurements.BarWidth, barMeasurements.BarWidth);
		}
	}
}
