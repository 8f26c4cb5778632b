/*
 * Holds the settings for a chart legend: whether it is shown, where it goes, what it lists, its
 * layout, margin, alignment, sample sizes and spacing, plus nested border and font settings. Each
 * setting is a partial property, so its implementing half is declared elsewhere in the partial
 * class. Each property's attribute gives a label and a default, and the fields below supply
 * starting values for several of them.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using System;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
	[ManuscriptGenerator]
	[CLSCompliant(false)]
	public partial class LegendTemplateProperties<TBorderProperties, TFontProperties> :
		PropertyChangedBase,
		IGeneratedApplyProperties<LegendTemplateProperties<TBorderProperties, TFontProperties>>,
		IGeneratedLoadRecord
		where TBorderProperties : BorderTemplateProperties
		where TFontProperties : FontTemplateProperties
	{
		/// <summary>
		/// These initial values equal the Default in the matching property attribute. For example,
		/// Margin starts at 4.0 and SampleSize at 10, so a new instance begins at its declared
		/// defaults.
		/// </summary>
		private bool m_showAnalysisInLegend = true;
		private bool m_showListDescriptionInLegend = true;
		private bool m_showLegend = true;
		/// <summary>
		/// These fields have no initializer, so Border and Font are null until assigned. The type
		/// parameters let a subclass use border and font types derived from the base template
		/// types.
		/// </summary>
		private TBorderProperties m_border;
		private TFontProperties m_font;
		private double m_margin = 4.0;
		private HorizontalAlignment m_alignment = HorizontalAlignment.Stretch;
		private int m_sampleSize = 10;
		private double m_spacing = 6.0;
		/// <summary>
		/// NaN matches SampleWidth's declared default, so checks against this value need
		/// double.IsNaN, because NaN == NaN is false.
		/// </summary>
		private double m_sampleWidth = Double.NaN;

		[ManuscriptProperty("Legend location", null, null, Default = LegendLocation.Bottom)]
		public partial LegendLocation Location { get; set; }

		[ManuscriptProperty("Show analysis in legend", null, null, Default = true)]
		public partial bool ShowAnalysisInLegend { get; set; }

		[ManuscriptProperty("Show list description in legend", null, null, Default = true)]
		public partial bool ShowListDescriptionInLegend { get; set; }

		[ManuscriptProperty("Show legend", null, null, Default = true)]
		public partial bool ShowLegend { get; set; }

		[ManuscriptNestedProperty]
		public partial TBorderProperties Border { get; set; }

		[ManuscriptNestedProperty]
		public partial TFontProperties Font { get; set; }

		[ManuscriptProperty("Legend layout mode", null, null, Default = LegendLayoutMode.Flow)]
		public partial LegendLayoutMode LayoutMode { get; set; }

		[ManuscriptProperty("Legend margin", null, null, Default = 4.0)]
		public partial double Margin { get; set; }

		[ManuscriptProperty("Legend alignment", null, null, Default = HorizontalAlignment.Stretch)]
		public partial HorizontalAlignment Alignment { get; set; }

		[ManuscriptProperty("Sample size", null, null, Default = 10)]
		public partial int SampleSize { get; set; }

		[ManuscriptProperty("Sample length", null, null, Default = Double.NaN)]
		public partial double SampleWidth { get; set; }

		[ManuscriptProperty("Hide forecast", null, null, Default = false)]
		public partial bool HideForecast { get; set; }

		[ManuscriptProperty("Show legend items in reverse order", null, null, Default = false)]
		public partial bool IsReversed { get; set; }

		[ManuscriptProperty("Distance from legend to next element", null, null, Default = 0.0)]
		public partial double Distance { get; set; }

		/// <summary>
		/// This default must stay in step with m_spacing's initializer of 6.0. Changing one without
		/// the other makes a new instance differ from its declared default.
		/// </summary>
		[ManuscriptProperty("Spacing", null, null, Default = 6.0)]
		public partial double Spacing { get; set; }
	}
}
