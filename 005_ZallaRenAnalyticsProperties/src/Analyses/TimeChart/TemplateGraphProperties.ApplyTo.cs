/*
 * Copies the settings of one TemplateGraphProperties onto another, one named property at a time,
 * with an optional filter that can skip any name. The work runs in three passes in a fixed order:
 * plain values, then the properties whose names end in "Source", then the five nested
 * GradientColor values. Plain and Source values are assigned directly. Each nested value is
 * instead rebuilt through the record factory and filled by ManuscriptUtilities.ApplyProperties2,
 * with the same factory and filter passed down. No state is kept between calls; the only thing
 * changed is the target.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Enums;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public partial class TemplateGraphProperties : PropertyChangedBase , IPropertyDefault, IGraphTemplate, IGeneratedApplyProperties<TemplateGraphProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		/// <summary>
		/// Reads from this instance and writes to target. recordFactory is used only for the nested
		/// GradientColor values, and a null filter copies everything. Properties the filter rejects
		/// keep whatever value target already had.
		/// </summary>
		public virtual void ApplyTo(TemplateGraphProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			// The check runs before any assignment, so a null target fails with target untouched.
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			// The filter is called with the source object (this), not the target, plus the exact
			// property name string. For example, a filter that returns false only for "MarkerSize"
			// copies every property except MarkerSize, which keeps its previous value on target.
			bool Include(string propertyName) => filter == null || filter(this, propertyName);

			// Builds the nested value that is stored on target. The factory is given the type, the
			// property name and the source value, and whatever it returns is then filled from
			// source. A null source is rejected here rather than being copied as null.
			GradientColor CopyNested(GradientColor source, string propertyName)
			{
				// This can only run during the third pass, so by the time it throws, every
				// included plain and Source value, and any earlier nested value, has already been
				// written to target.
				if (source == null)
				{
					throw new ArgumentException("Nested property '" + propertyName + "' in source must not be null.");
				}
				// If the factory returns null, the code falls back to GradientColor's
				// parameterless constructor through Activator.CreateInstance. That call throws if
				// the type has no such constructor.
				GradientColor created = (GradientColor)recordFactory.Create(typeof(GradientColor), propertyName, source) ?? Activator.CreateInstance<GradientColor>();
				if (created == null)
				{
					throw new InvalidOperationException("Could not create nested value for " + propertyName);
				}
				// The same recordFactory and filter are handed down, so the nested copy is
				// governed by the caller's filter as well. The filled instance is what gets
				// assigned on target.
				ManuscriptUtilities.ApplyProperties2<GradientColor>(source, created, recordFactory, filter);
				return created;
			}

			// First pass: each line tests its own name, so the filter is called once per property,
			// in this order. Renaming a property means changing its string too, or a filter keyed
			// on the new name will never match it.
			if (Include("Color")) target.Color = Color;
			if (Include("UpColor")) target.UpColor = UpColor;
			if (Include("DownColor")) target.DownColor = DownColor;
			if (Include("BorderColor")) target.BorderColor = BorderColor;
			if (Include("LineWidth")) target.LineWidth = LineWidth;
			if (Include("BorderWidth")) target.BorderWidth = BorderWidth;
			if (Include("LineDashStyle")) target.LineDashStyle = LineDashStyle;
			if (Include("MarkerStyle")) target.MarkerStyle = MarkerStyle;
			if (Include("MarkerColor")) target.MarkerColor = MarkerColor;
			if (Include("MarkerSize")) target.MarkerSize = MarkerSize;
			if (Include("ForecastColor")) target.ForecastColor = ForecastColor;
			if (Include("ForecastUpColor")) target.ForecastUpColor = ForecastUpColor;
			if (Include("ForecastDownColor")) target.ForecastDownColor = ForecastDownColor;
			if (Include("ForecastBorderColor")) target.ForecastBorderColor = ForecastBorderColor;
			if (Include("ForecastLineWidth")) target.ForecastLineWidth = ForecastLineWidth;
			if (Include("ForecastBorderWidth")) target.ForecastBorderWidth = ForecastBorderWidth;
			if (Include("ForecastLineDashStyle")) target.ForecastLineDashStyle = ForecastLineDashStyle;
			if (Include("ForecastMarkerStyle")) target.ForecastMarkerStyle = ForecastMarkerStyle;
			if (Include("ForecastMarkerColor")) target.ForecastMarkerColor = ForecastMarkerColor;
			if (Include("ForecastMarkerSize")) target.ForecastMarkerSize = ForecastMarkerSize;
			if (Include("LegendLabelBackgroundColor")) target.LegendLabelBackgroundColor = LegendLabelBackgroundColor;
			if (Include("LegendLabelTextColor")) target.LegendLabelTextColor = LegendLabelTextColor;
			// The legend, value and axis label groups follow the same per-field pattern. A filter
			// can therefore change, say, only LegendLabelFontSize while leaving the other font
			// fields on target as they were.
			if (Include("LegendLabelFontFamily")) target.LegendLabelFontFamily = LegendLabelFontFamily;
			if (Include("LegendLabelFontSize")) target.LegendLabelFontSize = LegendLabelFontSize;
			if (Include("LegendLabelFontStyle")) target.LegendLabelFontStyle = LegendLabelFontStyle;
			if (Include("LegendLabelFontWeight")) target.LegendLabelFontWeight = LegendLabelFontWeight;
			if (Include("LegendLabelFontStretch")) target.LegendLabelFontStretch = LegendLabelFontStretch;
			if (Include("LegendLabelBorderColor")) target.LegendLabelBorderColor = LegendLabelBorderColor;
			if (Include("LegendLabelBorderWidth")) target.LegendLabelBorderWidth = LegendLabelBorderWidth;
			if (Include("LegendLabelBorderRounding")) target.LegendLabelBorderRounding = LegendLabelBorderRounding;
			if (Include("LegendLabelMargin")) target.LegendLabelMargin = LegendLabelMargin;
			if (Include("ValueLabelBackgroundColor")) target.ValueLabelBackgroundColor = ValueLabelBackgroundColor;
			if (Include("ValueLabelTextColor")) target.ValueLabelTextColor = ValueLabelTextColor;
			if (Include("ValueLabelFontFamily")) target.ValueLabelFontFamily = ValueLabelFontFamily;
			if (Include("ValueLabelFontSize")) target.ValueLabelFontSize = ValueLabelFontSize;
			if (Include("ValueLabelFontStyle")) target.ValueLabelFontStyle = ValueLabelFontStyle;
			if (Include("ValueLabelFontWeight")) target.ValueLabelFontWeight = ValueLabelFontWeight;
			if (Include("ValueLabelFontStretch")) target.ValueLabelFontStretch = ValueLabelFontStretch;
			if (Include("ValueLabelBorderColor")) target.ValueLabelBorderColor = ValueLabelBorderColor;
			if (Include("ValueLabelBorderWidth")) target.ValueLabelBorderWidth = ValueLabelBorderWidth;
			if (Include("ValueLabelBorderRounding")) target.ValueLabelBorderRounding = ValueLabelBorderRounding;
			if (Include("ValueLabelMargin")) target.ValueLabelMargin = ValueLabelMargin;
			if (Include("AxisValueLabelBackgroundColor")) target.AxisValueLabelBackgroundColor = AxisValueLabelBackgroundColor;
			if (Include("AxisValueLabelTextColor")) target.AxisValueLabelTextColor = AxisValueLabelTextColor;
			if (Include("AxisValueLabelFontFamily")) target.AxisValueLabelFontFamily = AxisValueLabelFontFamily;
			if (Include("AxisValueLabelFontSize")) target.AxisValueLabelFontSize = AxisValueLabelFontSize;
			if (Include("AxisValueLabelFontStyle")) target.AxisValueLabelFontStyle = AxisValueLabelFontStyle;
			if (Include("AxisValueLabelFontWeight")) target.AxisValueLabelFontWeight = AxisValueLabelFontWeight;
			if (Include("AxisValueLabelFontStretch")) target.AxisValueLabelFontStretch = AxisValueLabelFontStretch;
			if (Include("AxisValueLabelAlignment")) target.AxisValueLabelAlignment = AxisValueLabelAlignment;
			if (Include("AxisValueLabelBorderColor")) target.AxisValueLabelBorderColor = AxisValueLabelBorderColor;
			if (Include("AxisValueLabelBorderWidth")) target.AxisValueLabelBorderWidth = AxisValueLabelBorderWidth;
			if (Include("AxisValueLabelBorderRounding")) target.AxisValueLabelBorderRounding = AxisValueLabelBorderRounding;
			if (Include("AxisValueLabelMargin")) target.AxisValueLabelMargin = AxisValueLabelMargin;
			// AxisValueLabelAlignment and AxisValueLabelHorizontalAlignment are separate names,
			// and each needs its own filter decision.
			if (Include("AxisValueLabelHorizontalAlignment")) target.AxisValueLabelHorizontalAlignment = AxisValueLabelHorizontalAlignment;

			// Second pass: the Source properties are copied as plain assignments, independent of
			// the value pass above. Including "Color" does not include "GradientColorSource", and
			// the reverse is also true. The Source names do not pair one to one with the values:
			// for example, LegendLabelFontSource is a single name beside several LegendLabelFont
			// fields.
			if (Include("GradientColorSource")) target.GradientColorSource = GradientColorSource;
			if (Include("UpColorSource")) target.UpColorSource = UpColorSource;
			if (Include("DownColorSource")) target.DownColorSource = DownColorSource;
			if (Include("BorderColorSource")) target.BorderColorSource = BorderColorSource;
			if (Include("LineWidthSource")) target.LineWidthSource = LineWidthSource;
			if (Include("BorderWidthSource")) target.BorderWidthSource = BorderWidthSource;
			if (Include("LineDashStyleSource")) target.LineDashStyleSource = LineDashStyleSource;
			if (Include("MarkerStyleSource")) target.MarkerStyleSource = MarkerStyleSource;
			if (Include("MarkerColorSource")) target.MarkerColorSource = MarkerColorSource;
			if (Include("MarkerSizeSource")) target.MarkerSizeSource = MarkerSizeSource;
			if (Include("ForecastGradientColorSource")) target.ForecastGradientColorSource = ForecastGradientColorSource;
			if (Include("ForecastUpColorSource")) target.ForecastUpColorSource = ForecastUpColorSource;
			if (Include("ForecastDownColorSource")) target.ForecastDownColorSource = ForecastDownColorSource;
			if (Include("ForecastBorderColorSource")) target.ForecastBorderColorSource = ForecastBorderColorSource;
			if (Include("ForecastLineWidthSource")) target.ForecastLineWidthSource = ForecastLineWidthSource;
			if (Include("ForecastBorderWidthSource")) target.ForecastBorderWidthSource = ForecastBorderWidthSource;
			if (Include("ForecastLineDashStyleSource")) target.ForecastLineDashStyleSource = ForecastLineDashStyleSource;
			if (Include("ForecastMarkerStyleSource")) target.ForecastMarkerStyleSource = ForecastMarkerStyleSource;
			if (Include("ForecastMarkerColorSource")) target.ForecastMarkerColorSource = ForecastMarkerColorSource;
			if (Include("ForecastMarkerSizeSource")) target.ForecastMarkerSizeSource = ForecastMarkerSizeSource;
			// Here the Source name is LegendLabelBackgroundSource, while the value pass used
			// LegendLabelBackgroundColor. A filter must use these exact strings.
			if (Include("LegendLabelBackgroundSource")) target.LegendLabelBackgroundSource = LegendLabelBackgroundSource;
			if (Include("LegendLabelTextColorSource")) target.LegendLabelTextColorSource = LegendLabelTextColorSource;
			if (Include("LegendLabelFontSource")) target.LegendLabelFontSource = LegendLabelFontSource;
			if (Include("LegendLabelBorderColorSource")) target.LegendLabelBorderColorSource = LegendLabelBorderColorSource;
			if (Include("LegendLabelBorderWidthSource")) target.LegendLabelBorderWidthSource = LegendLabelBorderWidthSource;
			if (Include("LegendLabelBorderRoundingSource")) target.LegendLabelBorderRoundingSource = LegendLabelBorderRoundingSource;
			if (Include("LegendLabelMarginSource")) target.LegendLabelMarginSource = LegendLabelMarginSource;
			if (Include("ValueLabelBackgroundSource")) target.ValueLabelBackgroundSource = ValueLabelBackgroundSource;
			if (Include("ValueLabelTextColorSource")) target.ValueLabelTextColorSource = ValueLabelTextColorSource;
			if (Include("ValueLabelFontSource")) target.ValueLabelFontSource = ValueLabelFontSource;
			if (Include("ValueLabelBorderColorSource")) target.ValueLabelBorderColorSource = ValueLabelBorderColorSource;
			if (Include("ValueLabelBorderWidthSource")) target.ValueLabelBorderWidthSource = ValueLabelBorderWidthSource;
			if (Include("ValueLabelBorderRoundingSource")) target.ValueLabelBorderRoundingSource = ValueLabelBorderRoundingSource;
			if (Include("ValueLabelMarginSource")) target.ValueLabelMarginSource = ValueLabelMarginSource;
			if (Include("AxisValueLabelBackgroundSource")) target.AxisValueLabelBackgroundSource = AxisValueLabelBackgroundSource;
			if (Include("AxisValueLabelTextColorSource")) target.AxisValueLabelTextColorSource = AxisValueLabelTextColorSource;
			if (Include("AxisValueLabelFontSource")) target.AxisValueLabelFontSource = AxisValueLabelFontSource;
			if (Include("AxisValueLabelAlignmentSource")) target.AxisValueLabelAlignmentSource = AxisValueLabelAlignmentSource;
			if (Include("AxisValueLabelBorderColorSource")) target.AxisValueLabelBorderColorSource = AxisValueLabelBorderColorSource;
			if (Include("AxisValueLabelBorderWidthSource")) target.AxisValueLabelBorderWidthSource = AxisValueLabelBorderWidthSource;
			if (Include("AxisValueLabelBorderRoundingSource")) target.AxisValueLabelBorderRoundingSource = AxisValueLabelBorderRoundingSource;
			if (Include("AxisValueLabelMarginSource")) target.AxisValueLabelMarginSource = AxisValueLabelMarginSource;
			if (Include("AxisValueLabelHorizontalAlignmentSource")) target.AxisValueLabelHorizontalAlignmentSource = AxisValueLabelHorizontalAlignmentSource;

			// Third pass: nested values come last. Each included one is replaced on target by the
			// object CopyNested returns, rather than the source reference being assigned directly.
			if (Include("GradientColor")) target.GradientColor = CopyNested(GradientColor, "GradientColor");
			// ForecastGradientColor is filtered separately from GradientColor. A null
			// ForecastGradientColor throws even when GradientColor was copied without trouble.
			if (Include("ForecastGradientColor")) target.ForecastGradientColor = CopyNested(ForecastGradientColor, "ForecastGradientColor");
			if (Include("LegendLabelBackground")) target.LegendLabelBackground = CopyNested(LegendLabelBackground, "LegendLabelBackground");
			if (Include("ValueLabelBackground")) target.ValueLabelBackground = CopyNested(ValueLabelBackground, "ValueLabelBackground");
			// This is the final step. If the filter excludes "AxisValueLabelBackground", a null
			// source value here is never examined and causes no error.
			if (Include("AxisValueLabelBackground")) target.AxisValueLabelBackground = CopyNested(AxisValueLabelBackground, "AxisValueLabelBackground");
		}
	}

}
