/*
 * Holds the drawing settings for one graph template in a time chart: series colors, widths, dash
 * and marker styles for actual and forecast values, plus styling for legend, value and axis value
 * labels. The constructor derives the series settings from the template index, so consecutive
 * indices get different colors, markers, dash styles and line widths. HasDefaultValue and
 * GetDefaultValue implement IPropertyDefault by property name, and the two must list the same
 * names because GetDefaultValue throws for any name it has no case for. Every setter stores
 * through the inherited UpdateProperty, and each string Source property lists in its
 * VariableTargets attribute the properties it is paired with.
 */
namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using ZallaRen.Analytics.Analyses;
	using ZallaRen.Analytics.Document;
	using ZallaRen.Utilities;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Graph properties for a chart template
	/// </summary>
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	[ManuscriptGenerator]
	public class TemplateGraphProperties : PropertyChangedBase, IPropertyDefault
	{
		/// <summary>
		/// Fixed at construction. When true, GetTemplateLineWidth returns 0, both for the starting
		/// line widths set in the constructor and for the LineWidth and ForecastLineWidth defaults
		/// that GetDefaultValue reports later.
		/// </summary>
		private readonly bool m_defaultNoLine;
		/// <summary>
		/// Returned unchanged as the default for both MarkerSize and ForecastMarkerSize. Unlike the
		/// other series defaults it does not depend on the template index, so it stays correct even
		/// after the live marker sizes have been edited.
		/// </summary>
		private readonly double m_defaultMarkerSize;
		/// <summary>
		/// Drives every index-based default. Color cycles with index % 8, marker style with index %
		/// 6, dash style flips every 8 indices, and line width steps up every 16. It is readonly,
		/// so an instance's defaults never shift after construction.
		/// </summary>
		private readonly int m_templateIndex;

		/// <summary>
		/// Actual-series settings. The fields without an initializer here (color, gradient, line
		/// width, dash style, marker style, marker color and size) are filled in by the constructor
		/// from the template index. m_borderWidth is never assigned, so it starts at 0, which is
		/// what GetTemplateBorderWidth returns.
		/// </summary>
		private Color m_color;
		private GradientColor m_gradientColor;
		/// <summary>
		/// These three starting colors are written out separately from GetTemplateUpColor,
		/// GetTemplateDownColor and GetTemplateBorderColor, which return the same colors. To keep a
		/// new instance's values equal to its reported defaults, both places have to change
		/// together.
		/// </summary>
		private Color m_upColor = Colors.Green;
		private Color m_downColor = Colors.DarkRed;
		private Color m_borderColor = Colors.Black;
		private double m_lineWidth;
		private double m_borderWidth;
		private LineDashStyle m_lineDashStyle;
		private MarkerStyle m_markerStyle;
		private Color m_markerColor;
		private double m_markerSize;

		/// <summary>
		/// Forecast counterparts of the actual-series fields. Their colors are the actual colors
		/// with HalfTransparent subtracted, so they keep the same red, green and blue and only lose
		/// opacity.
		/// </summary>
		private Color m_forecastColor;
		private GradientColor m_forecastGradientColor;
		/// <summary>
		/// Subtracting HalfTransparent lowers only the alpha, because its RGB channels are zero.
		/// Opaque Green, for example, comes out at roughly half opacity with its RGB unchanged.
		/// </summary>
		private Color m_forecastUpColor = Colors.Green - HalfTransparent;
		private Color m_forecastDownColor = Colors.DarkRed - HalfTransparent;
		private Color m_forecastBorderColor = Colors.Black - HalfTransparent;
		private double m_forecastLineWidth;
		private double m_forecastBorderWidth;
		private LineDashStyle m_forecastLineDashStyle;
		private MarkerStyle m_forecastMarkerStyle;
		private Color m_forecastMarkerColor;
		private double m_forecastMarkerSize;

		/// <summary>
		/// Legend label styling. The background is held both as a GradientColor and as a plain
		/// Color, and both start from the same semi-transparent gray that
		/// GetTemplateLabelBackgroundColor returns. They are separate fields, so in this class
		/// setting one does not change the other.
		/// </summary>
		private GradientColor m_legendLabelBackground = new GradientColor(
			Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0)
		);
		private Color m_legendLabelBackgroundColor = Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0);
		private Color m_legendLabelTextColor = Colors.Black;
		/// <summary>
		/// Left null. GetTemplateLabelFontFamily also returns null, so null is both the starting
		/// and the reported default family.
		/// </summary>
		private FontFamily m_legendLabelFontFamily;
		/// <summary>
		/// The 12 here and the border width 1 and margin 2 below have the same values as
		/// GetTemplateLabelFontSize, GetTemplateLabelBorderWidth and GetTemplateLabelMargin. They
		/// are written out separately, so keep them in step with those helpers.
		/// </summary>
		private double m_legendLabelFontSize = 12;
		private FontStyle m_legendLabelFontStyle = FontStyles.Normal;
		private FontWeight m_legendLabelFontWeight = FontWeights.Normal;
		private FontStretch m_legendLabelFontStretch = FontStretches.Normal;
		private Color m_legendLabelBorderColor = Colors.Gray;
		private double m_legendLabelBorderWidth = 1;
		private bool m_legendLabelBorderRounding;
		private double m_legendLabelMargin = 2;

		/// <summary>
		/// Value label styling, laid out like the legend label fields above and with the same
		/// starting values.
		/// </summary>
		private GradientColor m_valueLabelBackground = new GradientColor(
			Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0)
		);
		private Color m_valueLabelBackgroundColor = Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0);
		private Color m_valueLabelTextColor = Colors.Black;
		private FontFamily m_valueLabelFontFamily;
		private double m_valueLabelFontSize = 12;
		private FontStyle m_valueLabelFontStyle = FontStyles.Normal;
		private FontWeight m_valueLabelFontWeight = FontWeights.Normal;
		private FontStretch m_valueLabelFontStretch = FontStretches.Normal;
		private Color m_valueLabelBorderColor = Colors.Gray;
		private double m_valueLabelBorderWidth = 1;
		private bool m_valueLabelBorderRounding;
		private double m_valueLabelMargin = 2;

		/// <summary>
		/// Axis value label styling. It has the same fields as the legend label, plus a text
		/// alignment and a horizontal alignment.
		/// </summary>
		private GradientColor m_axisValueLabelBackground = new GradientColor(
			Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0)
		);
		private Color m_axisValueLabelBackgroundColor = Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0);
		private Color m_axisValueLabelTextColor = Colors.Black;
		private FontFamily m_axisValueLabelFontFamily;
		private double m_axisValueLabelFontSize = 12;
		private FontStyle m_axisValueLabelFontStyle = FontStyles.Normal;
		private FontWeight m_axisValueLabelFontWeight = FontWeights.Normal;
		private FontStretch m_axisValueLabelFontStretch = FontStretches.Normal;
		/// <summary>
		/// Not initialized, so it starts at TextAlignment's zero value, Left, which is also what
		/// GetTemplateTextAlignment returns.
		/// </summary>
		private TextAlignment m_axisValueLabelAlignment;
		private Color m_axisValueLabelBorderColor = Colors.Gray;
		private double m_axisValueLabelBorderWidth = 1;
		private bool m_axisValueLabelBorderRounding;
		private double m_axisValueLabelMargin = 2;
		/// <summary>
		/// Stretch is the value AxisValueLabelAlignHorizontally reads as false. It is also the
		/// default that GetDefaultValue reports for this property.
		/// </summary>
		private HorizontalAlignment m_axisValueLabelHorizontalAlignment = HorizontalAlignment.Stretch;
		/// <summary>
		/// Backing stores for the Source properties at the end of the class, all null until set.
		/// Each one is paired with one or more target properties by the VariableTargets attribute
		/// on its property.
		/// </summary>
		private string m_gradientColorSource;
		private string m_upColorSource;
		private string m_downColorSource;
		private string m_borderColorSource;
		private string m_lineWidthSource;
		private string m_borderWidthSource;
		private string m_lineDashStyleSource;
		private string m_markerStyleSource;
		private string m_markerColorSource;
		private string m_markerSizeSource;
		private string m_forecastGradientColorSource;
		private string m_forecastUpColorSource;
		private string m_forecastDownColorSource;
		private string m_forecastBorderColorSource;
		private string m_forecastLineWidthSource;
		private string m_forecastBorderWidthSource;
		private string m_forecastLineDashStyleSource;
		private string m_forecastMarkerStyleSource;
		private string m_forecastMarkerColorSource;
		private string m_forecastMarkerSizeSource;
		private string m_legendLabelBackgroundSource;
		private string m_legendLabelTextColorSource;
		private string m_legendLabelFontSource;
		private string m_legendLabelBorderColorSource;
		private string m_legendLabelBorderWidthSource;
		private string m_legendLabelBorderRoundingSource;
		private string m_legendLabelMarginSource;
		private string m_valueLabelBackgroundSource;
		private string m_valueLabelTextColorSource;
		private string m_valueLabelFontSource;
		private string m_valueLabelBorderColorSource;
		private string m_valueLabelBorderWidthSource;
		private string m_valueLabelBorderRoundingSource;
		private string m_valueLabelMarginSource;
		private string m_axisValueLabelBackgroundSource;
		private string m_axisValueLabelTextColorSource;
		private string m_axisValueLabelFontSource;
		private string m_axisValueLabelAlignmentSource;
		private string m_axisValueLabelBorderColorSource;
		private string m_axisValueLabelBorderWidthSource;
		private string m_axisValueLabelBorderRoundingSource;
		private string m_axisValueLabelMarginSource;
		private string m_axisValueLabelHorizontalAlignmentSource;

		/// <summary>
		/// Only its alpha channel is non-zero, so subtracting it from a color lowers opacity by
		/// 0x80 out of 0xFF and leaves red, green and blue alone. Being static readonly, it is set
		/// when the type is initialized, before any instance field initializer above uses it, so
		/// its position below those fields does not matter.
		/// </summary>
		private static readonly Color HalfTransparent = Color.FromArgb(0x80, 0, 0, 0);

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateGraphProperties"/> class.
		/// </summary>
		/// <param name="templateIndex">Index of the template.</param>
		/// <param name="defaultNoLine">Is there no line in the default setting?</param>
		/// <param name="defaultMarkerSize">The marker size in the default setting.</param>
		public TemplateGraphProperties(int templateIndex, bool defaultNoLine, double defaultMarkerSize)
		{
			// Must be assigned first, because GetTemplateColor, GetTemplateLineWidth,
			// GetTemplateLineDashStyle and GetTemplateMarkerStyle all read it.
			m_templateIndex = templateIndex;

			// Example for templateIndex 9 with defaultNoLine false: the color is DarkBlue (9 % 8 =
			// 1), the line width is 2 ((9 / 16 + 1) * 2), the dash is Dotted ((9 / 8) % 2 = 1),
			// and the marker style is the member with value 3 (9 % 6).
			m_color = this.GetTemplateColor();
			// The gradient is built from the same template color, so at construction the Color and
			// GradientColor properties start out consistent.
			m_gradientColor = new GradientColor(m_color);
			// Must be set before the next line, because GetTemplateLineWidth reads it. Placed
			// after that call, the field would still be false and the first line width would come
			// out non-zero even when no line was requested.
			m_defaultNoLine = defaultNoLine;
			m_lineWidth = this.GetTemplateLineWidth();
			m_lineDashStyle = this.GetTemplateLineDashStyle();
			m_markerStyle = this.GetTemplateMarkerStyle();
			m_markerColor = this.GetTemplateColor();
			// Kept apart from m_markerSize so that GetDefaultValue can still report the
			// constructor value after MarkerSize has been changed.
			m_defaultMarkerSize = defaultMarkerSize;
			m_markerSize = defaultMarkerSize;

			// Forecasts reuse the template's line width, dash style, marker style and marker size.
			// Only the colors are faded, by subtracting HalfTransparent.
			m_forecastColor = this.GetTemplateColor() - HalfTransparent;
			m_forecastGradientColor = new GradientColor(m_forecastColor);
			m_forecastLineWidth = this.GetTemplateLineWidth();
			m_forecastLineDashStyle = this.GetTemplateLineDashStyle();
			m_forecastMarkerStyle = this.GetTemplateMarkerStyle();
			m_forecastMarkerColor = this.GetTemplateColor() - HalfTransparent;
			m_forecastMarkerSize = defaultMarkerSize;
		}

		/// <summary>
		/// Gets or sets the color in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template color", ReadOnly = true)]
		public Color Color
		{
			// Starts from GetTemplateColor. The GradientColor property has its own field, so in
			// this class setting this property does not alter m_gradientColor.
			get { return m_color; }
			set { this.UpdateProperty(ref m_color, value); }
		}

		/// <summary>
		/// Gets or sets the bar color in the actuals
		/// </summary>
		[ManuscriptPropertyMirror("StartColor", "Color", TransferBack = "ApplyLegacy")]
		[ManuscriptNestedProperty(TreatAsValueType = true)]
		public GradientColor GradientColor
		{
			// The mirror attribute pairs the gradient's StartColor with the Color property and
			// names ApplyLegacy for the reverse direction. These names are plain strings, so a
			// rename of either property has to be made in the attribute as well.
			get { return m_gradientColor; }
			set { this.UpdateProperty(ref m_gradientColor, value); }
		}

		/// <summary>
		/// Gets or sets the color of up-steps in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template up color")]
		public Color UpColor
		{
			// Starts Green. ForecastUpColor starts as the same color with HalfTransparent
			// subtracted.
			get { return m_upColor; }
			set { this.UpdateProperty(ref m_upColor, value); }
		}

		/// <summary>
		/// Gets or sets the color of down-steps in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template down color")]
		public Color DownColor
		{
			// Starts DarkRed, which is also the template color for index 0, so for that template
			// up-steps and down-steps are distinguished from the series color only by UpColor.
			get { return m_downColor; }
			set { this.UpdateProperty(ref m_downColor, value); }
		}

		/// <summary>
		/// Gets or sets the border color of bars in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template border color")]
		public Color BorderColor
		{
			get { return m_borderColor; }
			set { this.UpdateProperty(ref m_borderColor, value); }
		}

		/// <summary>
		/// Gets or sets the line width in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template line width")]
		public double LineWidth
		{
			// 0 when the instance was built with defaultNoLine. Otherwise 2 for indices 0 to 15, 4
			// for 16 to 31, and so on.
			get { return m_lineWidth; }
			set { this.UpdateProperty(ref m_lineWidth, value); }
		}

		/// <summary>
		/// Gets or sets the border width in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template border width")]
		public double BorderWidth
		{
			// Starts at 0, matching GetTemplateBorderWidth, so bars have no border until this is
			// set.
			get { return m_borderWidth; }
			set { this.UpdateProperty(ref m_borderWidth, value); }
		}

		/// <summary>
		/// Gets or sets the line dash style in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template line dash style")]
		public LineDashStyle LineDashStyle
		{
			// Solid or Dotted at construction, depending on which band of 8 indices the template
			// falls in.
			get { return m_lineDashStyle; }
			set { this.UpdateProperty(ref m_lineDashStyle, value); }
		}

		/// <summary>
		/// Gets or sets the point marker style in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template marker style")]
		public MarkerStyle MarkerStyle
		{
			// Holds whatever enum value index % 6 produced at construction; see
			// GetTemplateMarkerStyle.
			get { return m_markerStyle; }
			set { this.UpdateProperty(ref m_markerStyle, value); }
		}

		/// <summary>
		/// Gets or sets the point marker color in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template marker color")]
		public Color MarkerColor
		{
			// Starts as the series color, the same value as Color, but is stored separately and
			// can diverge.
			get { return m_markerColor; }
			set { this.UpdateProperty(ref m_markerColor, value); }
		}

		/// <summary>
		/// Gets or sets the marker size in the actuals
		/// </summary>
		[ManuscriptProperty("Graph template marker size")]
		public double MarkerSize
		{
			// Starts at the constructor's defaultMarkerSize, which is also kept in
			// m_defaultMarkerSize for GetDefaultValue.
			get { return m_markerSize; }
			set { this.UpdateProperty(ref m_markerSize, value); }
		}

		/// <summary>
		/// Gets or sets the bar color in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast color", Default = "White", ReadOnly = true)]
		public Color ForecastColor
		{
			// Starts as the template color with HalfTransparent subtracted, for example DarkRed at
			// roughly half opacity for index 0.
			get { return m_forecastColor; }
			set { this.UpdateProperty(ref m_forecastColor, value); }
		}

		/// <summary>
		/// Gets or sets the bar color in the forecasts
		/// </summary>
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
		[ManuscriptPropertyMirror("StartColor", "ForecastColor", TransferBack = "ApplyLegacy")]
		public GradientColor ForecastGradientColor
		{
			// Pairs StartColor with ForecastColor in the same way that GradientColor pairs it with
			// Color.
			get { return m_forecastGradientColor; }
			set { this.UpdateProperty(ref m_forecastGradientColor, value); }
		}

		/// <summary>
		/// Gets or sets the color of up-steps in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast up color")]
		public Color ForecastUpColor
		{
			// Starts as Green faded by HalfTransparent, the value GetDefaultValue also returns for
			// ForecastUpColor.
			get { return m_forecastUpColor; }
			set { this.UpdateProperty(ref m_forecastUpColor, value); }
		}

		/// <summary>
		/// Gets or sets the color of down-steps in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast down color")]
		public Color ForecastDownColor
		{
			get { return m_forecastDownColor; }
			set { this.UpdateProperty(ref m_forecastDownColor, value); }
		}

		/// <summary>
		/// Gets or sets the border color of bars in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast border color")]
		public Color ForecastBorderColor
		{
			// Black faded by HalfTransparent, so forecast bar borders are lighter than actual ones
			// by default.
			get { return m_forecastBorderColor; }
			set { this.UpdateProperty(ref m_forecastBorderColor, value); }
		}

		/// <summary>
		/// Gets or sets the line width in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast line width")]
		public double ForecastLineWidth
		{
			// Starts equal to LineWidth but is a separate field, so the two can be edited
			// independently.
			get { return m_forecastLineWidth; }
			set { this.UpdateProperty(ref m_forecastLineWidth, value); }
		}

		/// <summary>
		/// Gets or sets the border width in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast border width")]
		public double ForecastBorderWidth
		{
			get { return m_forecastBorderWidth; }
			set { this.UpdateProperty(ref m_forecastBorderWidth, value); }
		}

		/// <summary>
		/// Gets or sets the line dash style in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast line dash style")]
		public LineDashStyle ForecastLineDashStyle
		{
			// Starts with the same dash style as the actual series; only the colors set forecasts
			// apart by default.
			get { return m_forecastLineDashStyle; }
			set { this.UpdateProperty(ref m_forecastLineDashStyle, value); }
		}

		/// <summary>
		/// Gets or sets the point marker style in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast marker style")]
		public MarkerStyle ForecastMarkerStyle
		{
			get { return m_forecastMarkerStyle; }
			set { this.UpdateProperty(ref m_forecastMarkerStyle, value); }
		}

		/// <summary>
		/// Gets or sets the point marker color in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast marker color")]
		public Color ForecastMarkerColor
		{
			get { return m_forecastMarkerColor; }
			set { this.UpdateProperty(ref m_forecastMarkerColor, value); }
		}

		/// <summary>
		/// Gets or sets the marker size in the forecasts
		/// </summary>
		[ManuscriptProperty("Graph template forecast marker size")]
		public double ForecastMarkerSize
		{
			// Starts at the same defaultMarkerSize as MarkerSize.
			get { return m_forecastMarkerSize; }
			set { this.UpdateProperty(ref m_forecastMarkerSize, value); }
		}

		/// <summary>
		/// Gets or sets the legend label background color
		/// </summary>
		[ManuscriptPropertyMirror("StartColor", "LegendLabelBackgroundColor", TransferBack = "ApplyLegacy")]
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "#40C0C0C0")]
		public GradientColor LegendLabelBackground
		{
			// Paired by its mirror attribute with LegendLabelBackgroundColor through the
			// gradient's StartColor, with ApplyLegacy named for the reverse direction.
			get { return m_legendLabelBackground; }
			set { this.UpdateProperty(ref m_legendLabelBackground, value); }
		}

		/// <summary>
		/// Gets or sets the legend label background color
		/// </summary>
		[ManuscriptProperty("Graph template legend label background color", ReadOnly = true, Default = "#40C0C0C0")]
		public Color LegendLabelBackgroundColor
		{
			// Same starting gray as LegendLabelBackground, held as a plain Color.
			get { return m_legendLabelBackgroundColor; }
			set { this.UpdateProperty(ref m_legendLabelBackgroundColor, value); }
		}

		/// <summary>
		/// Gets or sets the legend label text color
		/// </summary>
		[ManuscriptProperty("Graph template legend label text color", Default = "Black")]
		public Color LegendLabelTextColor
		{
			get { return m_legendLabelTextColor; }
			set { this.UpdateProperty(ref m_legendLabelTextColor, value); }
		}

		/// <summary>
		/// Gets or sets the legend label font
		/// </summary>
		[ManuscriptProperty("Graph template legend label font family", VariableSource = "LegendLabelFontSource")]
		[ManuscriptVariable(Field = "Family")]
		public FontFamily LegendLabelFontFamily
		{
			// Null until set. This property and the next four font properties name
			// LegendLabelFontSource as their variable source, each with its own ManuscriptVariable
			// Field (Family, Size, Style, Weight, Stretch), so one source string covers the whole
			// font.
			get { return m_legendLabelFontFamily; }
			set { this.UpdateProperty(ref m_legendLabelFontFamily, value); }
		}

		/// <summary>
		/// Gets or sets the legend label font
		/// </summary>
		[ManuscriptProperty("Graph template legend label font size", VariableSource = "LegendLabelFontSource", Default = "12")]
		[ManuscriptVariable(Field = "Size")]
		public double LegendLabelFontSize
		{
			// Default 12 here, in the attribute, and in GetTemplateLabelFontSize.
			get { return m_legendLabelFontSize; }
			set { this.UpdateProperty(ref m_legendLabelFontSize, value); }
		}

		/// <summary>
		/// Gets or sets the legend label font style
		/// </summary>
		[ManuscriptProperty("Graph template legend label font style", VariableSource = "LegendLabelFontSource")]
		[ManuscriptVariable(Field = "Style")]
		public FontStyle LegendLabelFontStyle
		{
			get { return m_legendLabelFontStyle; }
			set { this.UpdateProperty(ref m_legendLabelFontStyle, value); }
		}

		/// <summary>
		/// Gets or sets the legend label font weight
		/// </summary>
		[ManuscriptProperty("Graph template legend label font weight", VariableSource = "LegendLabelFontSource")]
		[ManuscriptVariable(Field = "Weight")]
		public FontWeight LegendLabelFontWeight
		{
			get { return m_legendLabelFontWeight; }
			set { this.UpdateProperty(ref m_legendLabelFontWeight, value); }
		}

		/// <summary>
		/// Gets or sets the legend label font stretch
		/// </summary>
		[ManuscriptProperty("Graph template legend label font stretch", VariableSource = "LegendLabelFontSource")]
		[ManuscriptVariable(Field = "Stretch")]
		public FontStretch LegendLabelFontStretch
		{
			get { return m_legendLabelFontStretch; }
			set { this.UpdateProperty(ref m_legendLabelFontStretch, value); }
		}

		/// <summary>
		/// Gets or sets the legend label border color
		/// </summary>
		[ManuscriptProperty("Graph template legend label border color")]
		public Color LegendLabelBorderColor
		{
			get { return m_legendLabelBorderColor; }
			set { this.UpdateProperty(ref m_legendLabelBorderColor, value); }
		}

		/// <summary>
		/// Gets or sets the legend label border width
		/// </summary>
		[ManuscriptProperty("Graph template legend label border width")]
		public double LegendLabelBorderWidth
		{
			// Starts at 1, as GetTemplateLabelBorderWidth returns.
			get { return m_legendLabelBorderWidth; }
			set { this.UpdateProperty(ref m_legendLabelBorderWidth, value); }
		}

		/// <summary>
		/// Gets or sets whether the legend label rouns its border corners
		/// </summary>
		[ManuscriptProperty("Rounded corners on graph template legend label border")]
		public bool LegendLabelBorderRounding
		{
			// False by default, matching GetTemplateLabelBorderRounding.
			get { return m_legendLabelBorderRounding; }
			set { this.UpdateProperty(ref m_legendLabelBorderRounding, value); }
		}

		/// <summary>
		/// Gets or sets the legend label margin
		/// </summary>
		[ManuscriptProperty("Graph template legend label margin")]
		public double LegendLabelMargin
		{
			// Starts at 2, as GetTemplateLabelMargin returns.
			get { return m_legendLabelMargin; }
			set { this.UpdateProperty(ref m_legendLabelMargin, value); }
		}

		/// <summary>
		/// Semi-transparent gray used as the default background for legend and value labels.
		/// GetDefaultValue returns it as a plain Color and also wrapped in a new GradientColor.
		/// </summary>
		private static Color GetTemplateLabelBackgroundColor()
		{
			return Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0);
		}

		/// <summary>
		/// An instance method, unlike its neighbours, because it depends on m_templateIndex through
		/// GetTemplateColor. All three label kinds therefore default their text to the series
		/// color, for example DarkBlue for index 1.
		/// </summary>
		private Color GetTemplateLabelTextColor()
		{
			return this.GetTemplateColor();
		}

		/// <summary>
		/// Null is the default family for all three label kinds, and GetDefaultValue hands it back
		/// as a null object.
		/// </summary>
		private static FontFamily GetTemplateLabelFontFamily()
		{
			return null;
		}

		/// <summary>
		/// Shared by legend, value and axis value labels, as are the style, weight, stretch,
		/// border, rounding and margin helpers below. None of them depends on the template index.
		/// </summary>
		private static double GetTemplateLabelFontSize()
		{
			return 12;
		}

		private static FontStyle GetTemplateLabelFontStyle()
		{
			return FontStyles.Normal;
		}

		private static FontWeight GetTemplateLabelFontWeight()
		{
			return FontWeights.Normal;
		}

		private static FontStretch GetTemplateLabelFontStretch()
		{
			return FontStretches.Normal;
		}

		private static Color GetTemplateLabelBorderColor()
		{
			return Colors.Gray;
		}

		private static double GetTemplateLabelBorderWidth()
		{
			return 1;
		}

		private static bool GetTemplateLabelBorderRounding()
		{
			return false;
		}

		private static double GetTemplateLabelMargin()
		{
			return 2;
		}

		/// <summary>
		/// Left is also TextAlignment's zero value, so it equals the uninitialized
		/// m_axisValueLabelAlignment.
		/// </summary>
		private static TextAlignment GetTemplateTextAlignment()
		{
			return TextAlignment.Left;
		}

		/// <summary>
		/// Gets or sets the value label background color
		/// </summary>
		[ManuscriptProperty("Graph template value label background color", ReadOnly = true, Default = "#40C0C0C0")]
		public Color ValueLabelBackgroundColor
		{
			// Held apart from ValueLabelBackground. The mirror attribute on that property names
			// this one as the counterpart of its StartColor.
			get { return m_valueLabelBackgroundColor; }
			set { this.UpdateProperty(ref m_valueLabelBackgroundColor, value); }
		}

		/// <summary>
		/// Gets or sets the value label background color
		/// </summary>
		[ManuscriptPropertyMirror("StartColor", "ValueLabelBackgroundColor", TransferBack = "ApplyLegacy")]
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "#40C0C0C0")]
		public GradientColor ValueLabelBackground
		{
			// Paired with ValueLabelBackgroundColor through StartColor, like the legend background
			// pairing.
			get { return m_valueLabelBackground; }
			set { this.UpdateProperty(ref m_valueLabelBackground, value); }
		}

		/// <summary>
		/// Gets or sets the value label text color
		/// </summary>
		[ManuscriptProperty("Graph template value label text color", Default = "Black")]
		public Color ValueLabelTextColor
		{
			get { return m_valueLabelTextColor; }
			set { this.UpdateProperty(ref m_valueLabelTextColor, value); }
		}

		/// <summary>
		/// Gets or sets the value label font
		/// </summary>
		[ManuscriptProperty("Graph template value label font family", VariableSource = "ValueLabelFontSource")]
		[ManuscriptVariable(Field = "Family")]
		public FontFamily ValueLabelFontFamily
		{
			// Null until set. This property and the next four value label font properties share
			// ValueLabelFontSource, each picking its part through ManuscriptVariable Field.
			get { return m_valueLabelFontFamily; }
			set { this.UpdateProperty(ref m_valueLabelFontFamily, value); }
		}

		/// <summary>
		/// Gets or sets the value label font size
		/// </summary>
		[ManuscriptProperty("Graph template value label font size", VariableSource = "ValueLabelFontSource", Default = "12")]
		[ManuscriptVariable(Field = "Size")]
		public double ValueLabelFontSize
		{
			get { return m_valueLabelFontSize; }
			set { this.UpdateProperty(ref m_valueLabelFontSize, value); }
		}

		/// <summary>
		/// Gets or sets the value label font style
		/// </summary>
		[ManuscriptProperty("Graph template value label font style", VariableSource = "ValueLabelFontSource")]
		[ManuscriptVariable(Field = "Style")]
		public FontStyle ValueLabelFontStyle
		{
			get { return m_valueLabelFontStyle; }
			set { this.UpdateProperty(ref m_valueLabelFontStyle, value); }
		}

		/// <summary>
		/// Gets or sets the value label font weight
		/// </summary>
		[ManuscriptProperty("Graph template value label font weight", VariableSource = "ValueLabelFontSource")]
		[ManuscriptVariable(Field = "Weight")]
		public FontWeight ValueLabelFontWeight
		{
			get { return m_valueLabelFontWeight; }
			set { this.UpdateProperty(ref m_valueLabelFontWeight, value); }
		}

		/// <summary>
		/// Gets or sets the value label font stretch
		/// </summary>
		[ManuscriptProperty("Graph template value label font stretch", VariableSource = "ValueLabelFontSource")]
		[ManuscriptVariable(Field = "Stretch")]
		public FontStretch ValueLabelFontStretch
		{
			get { return m_valueLabelFontStretch; }
			set { this.UpdateProperty(ref m_valueLabelFontStretch, value); }
		}

		/// <summary>
		/// Gets or sets the value label border color
		/// </summary>
		[ManuscriptProperty("Graph template value label border color")]
		public Color ValueLabelBorderColor
		{
			get { return m_valueLabelBorderColor; }
			set { this.UpdateProperty(ref m_valueLabelBorderColor, value); }
		}

		/// <summary>
		/// Gets or sets the value label border width
		/// </summary>
		[ManuscriptProperty("Graph value legend label border width")]
		public double ValueLabelBorderWidth
		{
			// Starts at 1, the value GetTemplateLabelBorderWidth returns for all label kinds.
			get { return m_valueLabelBorderWidth; }
			set { this.UpdateProperty(ref m_valueLabelBorderWidth, value); }
		}

		/// <summary>
		/// Gets or sets whether the value label rouns its border corners
		/// </summary>
		[ManuscriptProperty("Rounded corners on graph template value label border")]
		public bool ValueLabelBorderRounding
		{
			get { return m_valueLabelBorderRounding; }
			set { this.UpdateProperty(ref m_valueLabelBorderRounding, value); }
		}

		/// <summary>
		/// Gets or sets the value label margin
		/// </summary>
		[ManuscriptProperty("Graph template value label margin")]
		public double ValueLabelMargin
		{
			get { return m_valueLabelMargin; }
			set { this.UpdateProperty(ref m_valueLabelMargin, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label background
		/// </summary>
		[ManuscriptPropertyMirror("StartColor", "AxisValueLabelBackgroundColor", TransferBack = "ApplyLegacy")]
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "#40C0C0C0")]
		public GradientColor AxisValueLabelBackground
		{
			// Paired by its mirror attribute with AxisValueLabelBackgroundColor through
			// StartColor.
			get { return m_axisValueLabelBackground; }
			set { this.UpdateProperty(ref m_axisValueLabelBackground, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label background color
		/// </summary>
		[ManuscriptProperty("Graph template axis value label background color", ReadOnly = true, Default = "#FFF5F5F5")]
		public Color AxisValueLabelBackgroundColor
		{
			// The attribute's Default is #FFF5F5F5, which is opaque WhiteSmoke, the same color
			// GetDefaultValue returns for this name.
			get { return m_axisValueLabelBackgroundColor; }
			set { this.UpdateProperty(ref m_axisValueLabelBackgroundColor, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label text color
		/// </summary>
		[ManuscriptProperty("Graph template axis value label text color", Default = "Black")]
		public Color AxisValueLabelTextColor
		{
			get { return m_axisValueLabelTextColor; }
			set { this.UpdateProperty(ref m_axisValueLabelTextColor, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label font
		/// </summary>
		[ManuscriptProperty("Graph template axis value label font family", VariableSource = "AxisValueLabelFontSource")]
		public FontFamily AxisValueLabelFontFamily
		{
			// Names AxisValueLabelFontSource as its variable source, as do the next four axis font
			// properties.
			get { return m_axisValueLabelFontFamily; }
			set { this.UpdateProperty(ref m_axisValueLabelFontFamily, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label font size
		/// </summary>
		[ManuscriptProperty("Graph template axis value label font size", VariableSource = "AxisValueLabelFontSource", Default = "12")]
		public double AxisValueLabelFontSize
		{
			get { return m_axisValueLabelFontSize; }
			set { this.UpdateProperty(ref m_axisValueLabelFontSize, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label font style
		/// </summary>
		[ManuscriptProperty("Graph template axis value label font style", VariableSource = "AxisValueLabelFontSource")]
		public FontStyle AxisValueLabelFontStyle
		{
			get { return m_axisValueLabelFontStyle; }
			set { this.UpdateProperty(ref m_axisValueLabelFontStyle, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label font weight
		/// </summary>
		[ManuscriptProperty("Graph template axis value label font weight", VariableSource = "AxisValueLabelFontSource")]
		public FontWeight AxisValueLabelFontWeight
		{
			get { return m_axisValueLabelFontWeight; }
			set { this.UpdateProperty(ref m_axisValueLabelFontWeight, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label font stretch
		/// </summary>
		[ManuscriptProperty("Graph template axis value label font stretch", VariableSource = "AxisValueLabelFontSource")]
		public FontStretch AxisValueLabelFontStretch
		{
			get { return m_axisValueLabelFontStretch; }
			set { this.UpdateProperty(ref m_axisValueLabelFontStretch, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label alignment
		/// </summary>
		[ManuscriptProperty("Graph template axis value label alignment")]
		public TextAlignment AxisValueLabelAlignment
		{
			// Text alignment inside the label, independent of AxisValueLabelHorizontalAlignment,
			// which positions the label itself.
			get { return m_axisValueLabelAlignment; }
			set { this.UpdateProperty(ref m_axisValueLabelAlignment, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label border color
		/// </summary>
		[ManuscriptProperty("Graph template axis value label border color")]
		public Color AxisValueLabelBorderColor
		{
			get { return m_axisValueLabelBorderColor; }
			set { this.UpdateProperty(ref m_axisValueLabelBorderColor, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label border width
		/// </summary>
		[ManuscriptProperty("Graph value axis value label border width")]
		public double AxisValueLabelBorderWidth
		{
			get { return m_axisValueLabelBorderWidth; }
			set { this.UpdateProperty(ref m_axisValueLabelBorderWidth, value); }
		}

		/// <summary>
		/// Gets or sets whether the axis value label rouns its border corners
		/// </summary>
		[ManuscriptProperty("Rounded corners on graph template axis value label border")]
		public bool AxisValueLabelBorderRounding
		{
			get { return m_axisValueLabelBorderRounding; }
			set { this.UpdateProperty(ref m_axisValueLabelBorderRounding, value); }
		}

		/// <summary>
		/// Gets or sets the axis value label margin
		/// </summary>
		[ManuscriptProperty("Graph template axis value label margin")]
		public double AxisValueLabelMargin
		{
			get { return m_axisValueLabelMargin; }
			// Starts at 2, like the margins of the other label kinds.
			set { this.UpdateProperty(ref m_axisValueLabelMargin, value); }
		}

		/// <summary>
		/// Gets or sets whether the axis value label fills the available space
		/// </summary>
		[ManuscriptProperty("Graph template axis value label fit horizontally")]
		[ManuscriptVariable(ValueConverter = "ConvertHorizontalAlignment")]
		public HorizontalAlignment AxisValueLabelHorizontalAlignment
		{
			// Its ManuscriptVariable attribute names ConvertHorizontalAlignment, the
			// bool-to-HorizontalAlignment method below, as its value converter.
			get { return m_axisValueLabelHorizontalAlignment; }
			set { this.UpdateProperty(ref m_axisValueLabelHorizontalAlignment, value); }
		}

		/// <summary>
		/// Maps true to Left and false to Stretch. The attribute above refers to it by name as a
		/// string, so its name and its single bool parameter have to stay in step with that string.
		/// </summary>
		public static HorizontalAlignment ConvertHorizontalAlignment(bool value)
		{
			return value ? HorizontalAlignment.Left : HorizontalAlignment.Stretch;
		}

		/// <summary>
		/// Bool view over AxisValueLabelHorizontalAlignment. It has no field of its own and is not
		/// listed in HasDefaultValue.
		/// </summary>
		public bool AxisValueLabelAlignHorizontally
		{
			get
			{
				// Only Left reads as true. Stretch, Center and Right all read as false, so writing
				// back the false just read turns Center or Right into Stretch.
				return this.AxisValueLabelHorizontalAlignment == HorizontalAlignment.Left;
			}
			set
			{
				// Assigns through the property rather than the field, so the change goes through
				// UpdateProperty under AxisValueLabelHorizontalAlignment.
				this.AxisValueLabelHorizontalAlignment = ConvertHorizontalAlignment(value);
			}
		}

		/// <summary>
		/// Gets the default template color
		/// </summary>
		/// <returns>The color of the default template</returns>
		private Color GetTemplateColor()
		{
			// Eight colors cycle with the index, and remainder 7 falls to the default, Black.
			// Example: index 12 gives 12 % 8 = 4, Red. A negative index gives a negative remainder
			// in C#, which also reaches the default and yields Black.
			switch (m_templateIndex % 8)
			{
				case 0:
					return Colors.DarkRed;
				case 1:
					return Colors.DarkBlue;
				case 2:
					return Colors.DarkGreen;
				case 3:
					return Colors.Magenta;
				case 4:
					return Colors.Red;
				case 5:
					return Colors.Blue;
				case 6:
					return Colors.Green;
				default:
					return Colors.Black;
			}
		}

		/// <summary>
		/// Constant defaults for the up, down and border colors, the same for every template.
		/// GetDefaultValue makes the forecast variants by subtracting HalfTransparent.
		/// </summary>
		private static Color GetTemplateUpColor()
		{
			return Colors.Green;
		}

		private static Color GetTemplateDownColor()
		{
			return Colors.DarkRed;
		}

		private static Color GetTemplateBorderColor()
		{
			return Colors.Black;
		}

		/// <summary>
		/// Integer division makes the width step in bands of 16 indices. Indices 0 to 15 give 2, 16
		/// to 31 give 4, and 35 gives (2 + 1) * 2 = 6. defaultNoLine forces 0 whatever the index.
		/// </summary>
		private double GetTemplateLineWidth()
		{
			return m_defaultNoLine ? 0 : (m_templateIndex / 16 + 1) * 2;
		}

		private LineDashStyle GetTemplateLineDashStyle()
		{
			// Alternates every 8 indices: 0 to 7 Solid, 8 to 15 Dotted, 16 to 23 Solid again.
			// Together with the 8-color cycle, the color and dash pair repeats every 16 indices.
			return (m_templateIndex / 8) % 2 == 0 ? LineDashStyle.Solid : LineDashStyle.Dotted;
		}

		/// <summary>
		/// Bars get no border by default, for every template.
		/// </summary>
		private static double GetTemplateBorderWidth()
		{
			return 0;
		}

		private MarkerStyle GetTemplateMarkerStyle()
		{
			// Casts the remainder straight to the enum, so the result is whichever MarkerStyle
			// member has the underlying value index % 6; index 7 gives value 1. With colors
			// cycling every 8 and markers every 6, a given color and marker pair recurs only every
			// 24 indices.
			return (MarkerStyle)(m_templateIndex % 6);
		}

		#region IPropertyDefault Members

		/// <summary>
		/// Checks for default value of a property
		/// </summary>
		/// <param name="propertyName">Name of the property to check for default value</param>
		/// <returns>True if default value exists</returns>
		public bool HasDefaultValue(string propertyName)
		{
			// Matching is by exact, case-sensitive string comparison, and a null name falls
			// through to default and returns false. Every name here has a case in GetDefaultValue.
			// A name added to one switch has to be added to the other, since returning true here
			// for a name GetDefaultValue does not handle makes that call throw.
			switch (propertyName)
			{
				case "Color":
				case "GradientColor":
				case "UpColor":
				case "DownColor":
				case "BorderColor":
				case "LineWidth":
				case "BorderWidth":
				case "LineDashStyle":
				case "MarkerStyle":
				case "MarkerColor":
				case "MarkerSize":
				case "ForecastColor":
				case "ForecastGradientColor":
				case "ForecastUpColor":
				case "ForecastDownColor":
				case "ForecastBorderColor":
				case "ForecastLineWidth":
				case "ForecastBorderWidth":
				case "ForecastLineDashStyle":
				case "ForecastMarkerStyle":
				case "ForecastMarkerColor":
				case "ForecastMarkerSize":
				case "LegendLabelBackground":
				case "LegendLabelBackgroundColor":
				case "LegendLabelTextColor":
				case "LegendLabelFontFamily":
				case "LegendLabelFontSize":
				case "LegendLabelFontStyle":
				case "LegendLabelFontWeight":
				case "LegendLabelFontStretch":
				case "LegendLabelBorderColor":
				case "LegendLabelBorderWidth":
				case "LegendLabelBorderRounding":
				case "LegendLabelMargin":
				case "ValueLabelBackground":
				case "ValueLabelBackgroundColor":
				case "ValueLabelTextColor":
				case "ValueLabelFontFamily":
				case "ValueLabelFontSize":
				case "ValueLabelFontStyle":
				case "ValueLabelFontWeight":
				case "ValueLabelFontStretch":
				case "ValueLabelBorderColor":
				case "ValueLabelBorderWidth":
				case "ValueLabelBorderRounding":
				case "ValueLabelMargin":
				case "AxisValueLabelBackgroundColor":
				case "AxisValueLabelBackground":
				case "AxisValueLabelTextColor":
				case "AxisValueLabelFontFamily":
				case "AxisValueLabelFontSize":
				case "AxisValueLabelFontStyle":
				case "AxisValueLabelFontWeight":
				case "AxisValueLabelFontStretch":
				case "AxisValueLabelAlignment":
				case "AxisValueLabelBorderColor":
				case "AxisValueLabelBorderWidth":
				case "AxisValueLabelBorderRounding":
				case "AxisValueLabelMargin":
				case "AxisValueLabelHorizontalAlignment":
					return true;

				// The Source properties and AxisValueLabelAlignHorizontally end here, so they
				// report no default.
				default:
					return false;
			}
		}

		/// <summary>
		/// Gets default value for a property
		/// </summary>
		/// <param name="propertyName">Name of the property to get default value for</param>
		/// <returns>The default value matching the property</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if there's no default value</exception>
		public object GetDefaultValue(string propertyName)
		{
			// Recomputes each default from the template index and constructor arguments rather
			// than reading the current fields, so edits made since construction do not change the
			// result. Values come back boxed: widths and sizes as double, colors as Color. For
			// index 0, Color gives DarkRed, ForecastColor gives DarkRed at roughly half opacity,
			// and LineWidth gives 2 unless defaultNoLine was set.
			switch (propertyName)
			{
				case "Color":
					return this.GetTemplateColor();
				// Each call returns a newly built GradientColor, so two callers never get the same
				// object.
				case "GradientColor":
					return new GradientColor(this.GetTemplateColor());
				case "ForecastColor":
					return this.GetTemplateColor() - HalfTransparent;
				case "ForecastGradientColor":
					return new GradientColor(this.GetTemplateColor() - HalfTransparent);
				case "UpColor":
					return GetTemplateUpColor();
				case "ForecastUpColor":
					return GetTemplateUpColor() - HalfTransparent;
				case "DownColor":
					return GetTemplateDownColor();
				case "ForecastDownColor":
					return GetTemplateDownColor() - HalfTransparent;
				case "BorderColor":
					return GetTemplateBorderColor();
				case "ForecastBorderColor":
					return GetTemplateBorderColor() - HalfTransparent;
				// Actual and forecast series share the width, dash and marker defaults; only their
				// colors differ.
				case "LineWidth":
				case "ForecastLineWidth":
					return this.GetTemplateLineWidth();
				case "BorderWidth":
				case "ForecastBorderWidth":
					return GetTemplateBorderWidth();
				case "LineDashStyle":
				case "ForecastLineDashStyle":
					return this.GetTemplateLineDashStyle();
				case "MarkerStyle":
				case "ForecastMarkerStyle":
					return this.GetTemplateMarkerStyle();
				case "MarkerColor":
					return this.GetTemplateColor();
				case "ForecastMarkerColor":
					return this.GetTemplateColor() - HalfTransparent;
				// The constructor argument, kept in m_defaultMarkerSize, not derived from the
				// index.
				case "MarkerSize":
				case "ForecastMarkerSize":
					return m_defaultMarkerSize;
				case "LegendLabelBackground":
				case "ValueLabelBackground":
					return new GradientColor(GetTemplateLabelBackgroundColor());
				case "LegendLabelBackgroundColor":
				case "ValueLabelBackgroundColor":
					return GetTemplateLabelBackgroundColor();
				// Axis value labels default to WhiteSmoke here, the color in this property's
				// attribute Default, rather than the gray from GetTemplateLabelBackgroundColor
				// that the legend and value labels use.
				case "AxisValueLabelBackgroundColor":
					return Colors.WhiteSmoke;
				case "AxisValueLabelBackground":
					return new GradientColor(Colors.WhiteSmoke);
				// All three label kinds default their text to the template's series color, which
				// varies with the index.
				case "ValueLabelTextColor":
				case "LegendLabelTextColor":
				case "AxisValueLabelTextColor":
					return GetTemplateLabelTextColor();
				// Returns null, which the caller receives as a null object, not as a font.
				case "LegendLabelFontFamily":
				case "ValueLabelFontFamily":
				case "AxisValueLabelFontFamily":
					return GetTemplateLabelFontFamily();
				case "LegendLabelFontSize":
				case "ValueLabelFontSize":
				case "AxisValueLabelFontSize":
					return GetTemplateLabelFontSize();
				case "ValueLabelFontStyle":
				case "LegendLabelFontStyle":
				case "AxisValueLabelFontStyle":
					return GetTemplateLabelFontStyle();
				case "LegendLabelFontWeight":
				case "ValueLabelFontWeight":
				case "AxisValueLabelFontWeight":
					return GetTemplateLabelFontWeight();
				case "ValueLabelFontStretch":
				case "AxisValueLabelFontStretch":
				case "LegendLabelFontStretch":
					return GetTemplateLabelFontStretch();
				case "ValueLabelBorderColor":
				case "AxisValueLabelBorderColor":
				case "LegendLabelBorderColor":
					return GetTemplateLabelBorderColor();
				case "ValueLabelBorderWidth":
				case "AxisValueLabelBorderWidth":
				case "LegendLabelBorderWidth":
					return GetTemplateLabelBorderWidth();
				case "LegendLabelBorderRounding":
				case "ValueLabelBorderRounding":
				case "AxisValueLabelBorderRounding":
					return GetTemplateLabelBorderRounding();
				case "LegendLabelMargin":
				case "AxisValueLabelMargin":
				case "ValueLabelMargin":
					return GetTemplateLabelMargin();
				// Left, the zero value of TextAlignment.
				case "AxisValueLabelAlignment":
					return GetTemplateTextAlignment();
				// Stretch, the same as the field's starting value, which
				// AxisValueLabelAlignHorizontally reads as false.
				case "AxisValueLabelHorizontalAlignment":
					return System.Windows.HorizontalAlignment.Stretch;
				// Any other name, including null and the Source property names, ends here. The
				// exception carries the name as its actual value, so a mismatch with
				// HasDefaultValue is visible in the message.
				default:
					throw new ArgumentOutOfRangeException("propertyName", propertyName, "The property has no default value.");
			}
		}

		/// <summary>
		/// Each Source property is a plain string, null until set, flagged IsSource and listing its
		/// targets in VariableTargets. The target names are strings, so renaming a target property
		/// means updating them here too. Sources exist for the gradient properties but not for the
		/// plain Color, ForecastColor or label background Color properties.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"GradientColor"
		})]
		public string GradientColorSource
		{
			get { return m_gradientColorSource; }
			set { this.UpdateProperty(ref m_gradientColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"UpColor"
		})]
		public string UpColorSource
		{
			get { return m_upColorSource; }
			set { this.UpdateProperty(ref m_upColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"DownColor"
		})]
		public string DownColorSource
		{
			get { return m_downColorSource; }
			set { this.UpdateProperty(ref m_downColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"BorderColor"
		})]
		public string BorderColorSource
		{
			get { return m_borderColorSource; }
			set { this.UpdateProperty(ref m_borderColorSource, value); }
		}

		/// <summary>
		/// LineWidth has its own source, separate from the forecast line width source further down.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LineWidth"
		})]
		public string LineWidthSource
		{
			get { return m_lineWidthSource; }
			set { this.UpdateProperty(ref m_lineWidthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"BorderWidth"
		})]
		public string BorderWidthSource
		{
			get { return m_borderWidthSource; }
			set { this.UpdateProperty(ref m_borderWidthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LineDashStyle"
		})]
		public string LineDashStyleSource
		{
			get { return m_lineDashStyleSource; }
			set { this.UpdateProperty(ref m_lineDashStyleSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"MarkerStyle"
		})]
		public string MarkerStyleSource
		{
			get { return m_markerStyleSource; }
			set { this.UpdateProperty(ref m_markerStyleSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"MarkerColor"
		})]
		public string MarkerColorSource
		{
			get { return m_markerColorSource; }
			set { this.UpdateProperty(ref m_markerColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"MarkerSize"
		})]
		public string MarkerSizeSource
		{
			get { return m_markerSizeSource; }
			set { this.UpdateProperty(ref m_markerSizeSource, value); }
		}

		/// <summary>
		/// The forecast sources match the actual-series sources one for one, each targeting the
		/// Forecast-prefixed property.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastGradientColor"
		})]
		public string ForecastGradientColorSource
		{
			get { return m_forecastGradientColorSource; }
			set { this.UpdateProperty(ref m_forecastGradientColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastUpColor"
		})]
		public string ForecastUpColorSource
		{
			get { return m_forecastUpColorSource; }
			set { this.UpdateProperty(ref m_forecastUpColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastDownColor"
		})]
		public string ForecastDownColorSource
		{
			get { return m_forecastDownColorSource; }
			set { this.UpdateProperty(ref m_forecastDownColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastBorderColor"
		})]
		public string ForecastBorderColorSource
		{
			get { return m_forecastBorderColorSource; }
			set { this.UpdateProperty(ref m_forecastBorderColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastLineWidth"
		})]
		public string ForecastLineWidthSource
		{
			get { return m_forecastLineWidthSource; }
			set { this.UpdateProperty(ref m_forecastLineWidthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastBorderWidth"
		})]
		public string ForecastBorderWidthSource
		{
			get { return m_forecastBorderWidthSource; }
			set { this.UpdateProperty(ref m_forecastBorderWidthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastLineDashStyle"
		})]
		public string ForecastLineDashStyleSource
		{
			get { return m_forecastLineDashStyleSource; }
			set { this.UpdateProperty(ref m_forecastLineDashStyleSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastMarkerStyle"
		})]
		public string ForecastMarkerStyleSource
		{
			get { return m_forecastMarkerStyleSource; }
			set { this.UpdateProperty(ref m_forecastMarkerStyleSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastMarkerColor"
		})]
		public string ForecastMarkerColorSource
		{
			get { return m_forecastMarkerColorSource; }
			set { this.UpdateProperty(ref m_forecastMarkerColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ForecastMarkerSize"
		})]
		public string ForecastMarkerSizeSource
		{
			get { return m_forecastMarkerSizeSource; }
			set { this.UpdateProperty(ref m_forecastMarkerSizeSource, value); }
		}

		/// <summary>
		/// Label sources begin here: one per legend property, except the font, which has a single
		/// source.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LegendLabelBackground"
		})]
		public string LegendLabelBackgroundSource
		{
			get { return m_legendLabelBackgroundSource; }
			set { this.UpdateProperty(ref m_legendLabelBackgroundSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LegendLabelTextColor"
		})]
		public string LegendLabelTextColorSource
		{
			get { return m_legendLabelTextColorSource; }
			set { this.UpdateProperty(ref m_legendLabelTextColorSource, value); }
		}

		/// <summary>
		/// One source covers all five legend font properties. Each of them names this property as
		/// its VariableSource and selects its part through ManuscriptVariable Field.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LegendLabelFontFamily", "LegendLabelFontSize", "LegendLabelFontStyle", "LegendLabelFontWeight", "LegendLabelFontStretch"
		})]
		public string LegendLabelFontSource
		{
			get { return m_legendLabelFontSource; }
			set { this.UpdateProperty(ref m_legendLabelFontSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LegendLabelBorderColor"
		})]
		public string LegendLabelBorderColorSource
		{
			get { return m_legendLabelBorderColorSource; }
			set { this.UpdateProperty(ref m_legendLabelBorderColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LegendLabelBorderWidth"
		})]
		public string LegendLabelBorderWidthSource
		{
			get { return m_legendLabelBorderWidthSource; }
			set { this.UpdateProperty(ref m_legendLabelBorderWidthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LegendLabelBorderRounding"
		})]
		public string LegendLabelBorderRoundingSource
		{
			get { return m_legendLabelBorderRoundingSource; }
			set { this.UpdateProperty(ref m_legendLabelBorderRoundingSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"LegendLabelMargin"
		})]
		public string LegendLabelMarginSource
		{
			get { return m_legendLabelMarginSource; }
			set { this.UpdateProperty(ref m_legendLabelMarginSource, value); }
		}

		/// <summary>
		/// Value label sources follow the same layout as the legend ones.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ValueLabelBackground"
		})]
		public string ValueLabelBackgroundSource
		{
			get { return m_valueLabelBackgroundSource; }
			set { this.UpdateProperty(ref m_valueLabelBackgroundSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ValueLabelTextColor"
		})]
		public string ValueLabelTextColorSource
		{
			get { return m_valueLabelTextColorSource; }
			set { this.UpdateProperty(ref m_valueLabelTextColorSource, value); }
		}

		/// <summary>
		/// Covers the five value label font properties, which name it as their VariableSource.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ValueLabelFontFamily", "ValueLabelFontSize", "ValueLabelFontStyle", "ValueLabelFontWeight", "ValueLabelFontStretch"
		})]
		public string ValueLabelFontSource
		{
			get { return m_valueLabelFontSource; }
			set { this.UpdateProperty(ref m_valueLabelFontSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ValueLabelBorderColor"
		})]
		public string ValueLabelBorderColorSource
		{
			get { return m_valueLabelBorderColorSource; }
			set { this.UpdateProperty(ref m_valueLabelBorderColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ValueLabelBorderWidth"
		})]
		public string ValueLabelBorderWidthSource
		{
			get { return m_valueLabelBorderWidthSource; }
			set { this.UpdateProperty(ref m_valueLabelBorderWidthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ValueLabelBorderRounding"
		})]
		public string ValueLabelBorderRoundingSource
		{
			get { return m_valueLabelBorderRoundingSource; }
			set { this.UpdateProperty(ref m_valueLabelBorderRoundingSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"ValueLabelMargin"
		})]
		public string ValueLabelMarginSource
		{
			get { return m_valueLabelMarginSource; }
			set { this.UpdateProperty(ref m_valueLabelMarginSource, value); }
		}

		/// <summary>
		/// Axis value label sources follow the legend layout, with extra sources for the text and
		/// horizontal alignments.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelBackground"
		})]
		public string AxisValueLabelBackgroundSource
		{
			get { return m_axisValueLabelBackgroundSource; }
			set { this.UpdateProperty(ref m_axisValueLabelBackgroundSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelTextColor"
		})]
		public string AxisValueLabelTextColorSource
		{
			get { return m_axisValueLabelTextColorSource; }
			set { this.UpdateProperty(ref m_axisValueLabelTextColorSource, value); }
		}

		/// <summary>
		/// Covers the five axis value label font properties, which name it as their VariableSource.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelFontFamily", "AxisValueLabelFontSize", "AxisValueLabelFontStyle", "AxisValueLabelFontWeight", "AxisValueLabelFontStretch"
		})]
		public string AxisValueLabelFontSource
		{
			get { return m_axisValueLabelFontSource; }
			set { this.UpdateProperty(ref m_axisValueLabelFontSource, value); }
		}

		/// <summary>
		/// Targets the text alignment inside the axis label, not its horizontal placement.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelAlignment"
		})]
		public string AxisValueLabelAlignmentSource
		{
			get { return m_axisValueLabelAlignmentSource; }
			set { this.UpdateProperty(ref m_axisValueLabelAlignmentSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelBorderColor"
		})]
		public string AxisValueLabelBorderColorSource
		{
			get { return m_axisValueLabelBorderColorSource; }
			set { this.UpdateProperty(ref m_axisValueLabelBorderColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelBorderWidth"
		})]
		public string AxisValueLabelBorderWidthSource
		{
			get { return m_axisValueLabelBorderWidthSource; }
			set { this.UpdateProperty(ref m_axisValueLabelBorderWidthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelBorderRounding"
		})]
		public string AxisValueLabelBorderRoundingSource
		{
			get { return m_axisValueLabelBorderRoundingSource; }
			set { this.UpdateProperty(ref m_axisValueLabelBorderRoundingSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelMargin"
		})]
		public string AxisValueLabelMarginSource
		{
			get { return m_axisValueLabelMarginSource; }
			set { this.UpdateProperty(ref m_axisValueLabelMarginSource, value); }
		}

		/// <summary>
		/// Targets the HorizontalAlignment enum property, not the AxisValueLabelAlignHorizontally
		/// bool view. That enum property names ConvertHorizontalAlignment as its value converter.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			"AxisValueLabelHorizontalAlignment"
		})]
		public string AxisValueLabelHorizontalAlignmentSource
		{
			get { return m_axisValueLabelHorizontalAlignmentSource; }
			set { this.UpdateProperty(ref m_axisValueLabelHorizontalAlignmentSource, value); }
		}

		#endregion
	}
}
