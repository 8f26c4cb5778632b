/*
 * Holds the editable appearance settings of one time-chart graph template: line, marker and
 * forecast styling, plus the legend, value and axis value label styles. Per-template defaults come
 * from the template index passed to the constructor, which picks the color, line width, dash style
 * and marker style. Values that do not depend on the index are set by field initializers.
 * GetDefaultValue rebuilds the default for any property by name from the same helpers, so a
 * property can be reset after the user changes it. Forecast variants reuse the graph defaults with
 * alpha lowered by HalfTransparent.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	/// <summary>
	/// Implements IPropertyDefault, so callers can ask for the default of any property by the same
	/// names this class uses for its properties.
	/// </summary>
	public class TemplateGraphProperties : PropertyChangedBase, IPropertyDefault
	{
		/// <summary>
		/// Read by GetTemplateLineWidth. When true, both line widths default to 0, leaving only
		/// markers.
		/// </summary>
		private readonly bool m_defaultNoLine;
		/// <summary>
		/// Kept apart from m_markerSize so GetDefaultValue returns the constructor's size even
		/// after MarkerSize or ForecastMarkerSize has been changed.
		/// </summary>
		private readonly double m_defaultMarkerSize;
		/// <summary>
		/// Drives every index-based default: color cycles every 8, marker style every 6, dash style
		/// flips every 8, and line width steps up every 16.
		/// </summary>
		private readonly int m_templateIndex;

		#region Graph

		[ManuscriptProperty("Graph template color")]
		public Color Color
		{
			get { return m_color;}
			set { UpdateProperty(ref m_color, value, "Color"); }
		}
		private Color m_color;


		[ManuscriptProperty("Graph template up color")]
		public Color UpColor
		{
			get { return m_upColor; }
			set { UpdateProperty(ref m_upColor, value, "UpColor"); }
		}
		/// <summary>
		/// Fixed green rather than index-based, the same value GetTemplateUpColor returns as the
		/// default.
		/// </summary>
		private Color m_upColor = Colors.Green;


		[ManuscriptProperty("Graph template down color")]
		public Color DownColor
		{
			get { return m_downColor; }
			set { UpdateProperty(ref m_downColor, value, "DownColor"); }
		}
		private Color m_downColor = Colors.DarkRed;


		[ManuscriptProperty("Graph template border color")]
		public Color BorderColor
		{
			get { return m_borderColor; }
			set { UpdateProperty(ref m_borderColor, value, "BorderColor"); }
		}
		private Color m_borderColor = Colors.Black;


		[ManuscriptProperty("Graph template line width")]
		public double LineWidth
		{
			get { return m_lineWidth; }
			set { UpdateProperty(ref m_lineWidth, value, "LineWidth"); }
		}
		/// <summary>
		/// Left at 0 here. The constructor fills it, because the value depends on m_templateIndex
		/// and m_defaultNoLine.
		/// </summary>
		private double m_lineWidth;


		[ManuscriptProperty("Graph template border width")]
		public double BorderWidth
		{
			get { return m_borderWidth;}
			set { UpdateProperty(ref m_borderWidth, value, "BorderWidth"); }
		}
		private double m_borderWidth;


		[ManuscriptProperty("Graph template line dash style")]
		public LineDashStyle LineDashStyle
		{
			get { return m_lineDashStyle; }
			set { UpdateProperty(ref m_lineDashStyle, value, "LineDashStyle"); }
		}
		private LineDashStyle m_lineDashStyle;


		[ManuscriptProperty("Graph template marker style")]
		public MarkerStyle MarkerStyle
		{
			get { return m_markerStyle; }
			set { UpdateProperty(ref m_markerStyle, value, "MarkerStyle"); }
		}
		private MarkerStyle m_markerStyle;


		[ManuscriptProperty("Graph template marker color")]
		public Color MarkerColor
		{
			get { return m_markerColor; }
			set { UpdateProperty(ref m_markerColor, value, "MarkerColor"); }
		}
		private Color m_markerColor;


		[ManuscriptProperty("Graph template marker size")]
		public double MarkerSize
		{
			get { return m_markerSize; }
			set { UpdateProperty(ref m_markerSize, value, "MarkerSize"); }
		}
		private double m_markerSize;

		#endregion

		#region Forecast 

		[ManuscriptProperty("Graph template forecast color")]
		public Color ForecastColor
		{
			get { return m_forecastColor;}
			set { UpdateProperty(ref m_forecastColor, value, "ForecastColor"); }
		}
		private Color m_forecastColor;

		[ManuscriptProperty("Graph template forecast up color")]
		public Color ForecastUpColor
		{
			get { return m_forecastUpColor; }
			set { UpdateProperty(ref m_forecastUpColor, value, "ForecastUpColor"); }
		}
		/// <summary>
		/// HalfTransparent is declared near the end of the class. It is static, so it is
		/// initialized before any instance exists, and this instance initializer can use it.
		/// </summary>
		private Color m_forecastUpColor = Colors.Green - HalfTransparent;


		[ManuscriptProperty("Graph template forecast down color")]
		public Color ForecastDownColor
		{
			get { return m_forecastDownColor; }
			set { UpdateProperty(ref m_forecastDownColor, value, "ForecastDownColor"); }
		}
		private Color m_forecastDownColor = Colors.DarkRed - HalfTransparent;


		[ManuscriptProperty("Graph template forecast border color")]
		public Color ForecastBorderColor
		{
			get { return m_forecastBorderColor; }
			set { UpdateProperty(ref m_forecastBorderColor, value, "ForecastBorderColor"); }
		}
		/// <summary>
		/// A forecast border in the same color as BorderColor, but with alpha lowered by
		/// HalfTransparent.
		/// </summary>
		private Color m_forecastBorderColor = Colors.Black - HalfTransparent;

		[ManuscriptProperty("Graph template forecast line width")]
		public double ForecastLineWidth
		{
			get { return m_forecastLineWidth; }
			set { UpdateProperty(ref m_forecastLineWidth, value, "ForecastLineWidth"); }
		}
		private double m_forecastLineWidth;


		[ManuscriptProperty("Graph template forecast border width")]
		public double ForecastBorderWidth
		{
			get { return m_forecastBorderWidth;}
			set { UpdateProperty(ref m_forecastBorderWidth, value, "ForecastBorderWidth"); }
		}
		private double m_forecastBorderWidth;


		[ManuscriptProperty("Graph template forecast line dash style")]
		public LineDashStyle ForecastLineDashStyle
		{
			get { return m_forecastLineDashStyle; }
			set { UpdateProperty(ref m_forecastLineDashStyle, value, "ForecastLineDashStyle"); }
		}
		private LineDashStyle m_forecastLineDashStyle;


		[ManuscriptProperty("Graph template forecast marker style")]
		public MarkerStyle ForecastMarkerStyle
		{
			get { return m_forecastMarkerStyle; }
			set { UpdateProperty(ref m_forecastMarkerStyle, value, "ForecastMarkerStyle"); }
		}
		private MarkerStyle m_forecastMarkerStyle;


		[ManuscriptProperty("Graph template forecast marker color")]
		public Color ForecastMarkerColor
		{
			get { return m_forecastMarkerColor; }
			set { UpdateProperty(ref m_forecastMarkerColor, value, "ForecastMarkerColor"); }
		}
		private Color m_forecastMarkerColor;


		[ManuscriptProperty("Graph template forecast marker size")]
		public double ForecastMarkerSize
		{
			get { return m_forecastMarkerSize; }
			set { UpdateProperty(ref m_forecastMarkerSize, value, "ForecastMarkerSize"); }
		}
		private double m_forecastMarkerSize;

		#endregion

		/// <summary>
		/// Index-based values are assigned here rather than in field initializers, because C#
		/// initializers cannot call instance methods such as GetTemplateColor. All other fields
		/// already hold their initializer values when this body runs.
		/// </summary>
		public TemplateGraphProperties(int templateIndex, bool defaultNoLine, double defaultMarkerSize)
		{
			m_templateIndex = templateIndex;
			// Must follow the m_templateIndex assignment. Otherwise GetTemplateColor would read
			// index 0 and every template would start dark red.
			m_color = GetTemplateColor();
			m_defaultNoLine = defaultNoLine;
			// m_defaultNoLine has to be assigned on the line above first. GetTemplateLineWidth
			// reads it, and an unassigned readonly bool is false, so defaultNoLine would be
			// ignored.
			m_lineWidth = GetTemplateLineWidth();
			m_lineDashStyle = GetTemplateLineDashStyle();
			m_markerStyle = GetTemplateMarkerStyle();
			m_markerColor = GetTemplateColor();
			m_defaultMarkerSize = defaultMarkerSize;
			// Both the current size and the stored default start from the argument. Later setters
			// change only m_markerSize.
			m_markerSize = defaultMarkerSize;
			// Example: index 1 gives opaque DarkBlue, and subtracting HalfTransparent leaves the
			// same RGB with alpha lowered by 128.
			m_forecastColor = GetTemplateColor() - HalfTransparent;
			m_forecastLineWidth = GetTemplateLineWidth();
			m_forecastLineDashStyle = GetTemplateLineDashStyle();
			m_forecastMarkerStyle = GetTemplateMarkerStyle();
			m_forecastMarkerColor = GetTemplateColor() - HalfTransparent;
			m_forecastMarkerSize = defaultMarkerSize;
		}

		#region Legend Label

		/// <summary>
		/// The nested GradientColor is tied by the mirror attribute to its StartColor and the flat
		/// LegendLabelBackgroundColor property, with GradientColor.ApplyLegacy named as the
		/// transfer-back method. TreatAsValueType is set on the nested property.
		/// </summary>
		[ManuscriptNestedProperty(TreatAsValueType = true)]
		[ManuscriptPropertyMirror("StartColor", "LegendLabelBackgroundColor", TransferBack = nameof(GradientColor.ApplyLegacy))]
		public GradientColor LegendLabelBackground
		{
			get { return m_legendLabelBackground; }
			set { UpdateProperty(ref m_legendLabelBackground, value, "LegendLabelBackground"); }
		}
		/// <summary>
		/// Starts as a gradient built from a single 64-alpha light grey, the same color the flat
		/// LegendLabelBackgroundColor field holds.
		/// </summary>
		private GradientColor m_legendLabelBackground = new GradientColor(Color.FromArgb(64, 192, 192, 192));


		/// <summary>
		/// Marked ReadOnly in its attribute. Its value is the flat color named in the mirror
		/// attribute on LegendLabelBackground.
		/// </summary>
		[ManuscriptProperty("Graph template legend label background color", Default = "#40C0C0C0", ReadOnly = true)]
		public Color LegendLabelBackgroundColor
		{
			get { return m_legendLabelBackgroundColor; }
			set { UpdateProperty(ref m_legendLabelBackgroundColor, value, "LegendLabelBackgroundColor"); }
		}
		private Color m_legendLabelBackgroundColor = Color.FromArgb(64, 192, 192, 192);


		[ManuscriptProperty("Graph template legend label text color", Default = "Black")]
		public Color LegendLabelTextColor
		{
			get { return m_legendLabelTextColor; }
			set { UpdateProperty(ref m_legendLabelTextColor, value, "LegendLabelTextColor"); }
		}
		private Color m_legendLabelTextColor = Colors.Black;


		[ManuscriptProperty("Graph template legend label font family")]
		public FontFamily LegendLabelFontFamily
		{
			get { return m_legendLabelFontFamily; }
			set { UpdateProperty(ref m_legendLabelFontFamily, value, "LegendLabelFontFamily"); }
		}
		/// <summary>
		/// Null here, and GetTemplateLabelFontFamily also returns null as its default, so the
		/// default is null.
		/// </summary>
		private FontFamily m_legendLabelFontFamily; // no default value.


		[ManuscriptProperty("Graph template legend label font size", Default = "12")]
		public double LegendLabelFontSize
		{
			get { return m_legendLabelFontSize; }
			set { UpdateProperty(ref m_legendLabelFontSize, value, "LegendLabelFontSize"); }
		}
		private double m_legendLabelFontSize = 12;


		[ManuscriptProperty("Graph template legend label font style")]
		public FontStyle LegendLabelFontStyle
		{
			get { return m_legendLabelFontStyle; }
			set { UpdateProperty(ref m_legendLabelFontStyle, value, "LegendLabelFontStyle"); }
		}
		private FontStyle m_legendLabelFontStyle = FontStyles.Normal;


		[ManuscriptProperty("Graph template legend label font weight")]
		public FontWeight LegendLabelFontWeight
		{
			get { return m_legendLabelFontWeight; }
			set { UpdateProperty(ref m_legendLabelFontWeight, value, "LegendLabelFontWeight"); }
		}
		private FontWeight m_legendLabelFontWeight = FontWeights.Normal;


		[ManuscriptProperty("Graph template legend label font stretch")]
		public FontStretch LegendLabelFontStretch
		{
			get { return m_legendLabelFontStretch; }
			set { UpdateProperty(ref m_legendLabelFontStretch, value, "LegendLabelFontStretch"); }
		}
		private FontStretch m_legendLabelFontStretch = FontStretches.Normal;


		[ManuscriptProperty("Graph template legend label border color")]
		public Color LegendLabelBorderColor
		{
			get { return m_legendLabelBorderColor; }
			set { UpdateProperty(ref m_legendLabelBorderColor, value, "LegendLabelBorderColor"); }
		}
		private Color m_legendLabelBorderColor = Colors.Gray;


		[ManuscriptProperty("Graph template legend label border width")]
		public double LegendLabelBorderWidth
		{
			get { return m_legendLabelBorderWidth; }
			set { UpdateProperty(ref m_legendLabelBorderWidth, value, "LegendLabelBorderWidth"); }
		}
		private double m_legendLabelBorderWidth = 1;


		[ManuscriptProperty("Rounded corners on graph template legend label border")]
		public bool LegendLabelBorderRounding
		{
			get { return m_legendLabelBorderRounding; }
			set { UpdateProperty(ref m_legendLabelBorderRounding, value, "LegendLabelBorderRounding"); }
		}
		private bool m_legendLabelBorderRounding;


		[ManuscriptProperty("Graph template legend label margin")]
		public double LegendLabelMargin
		{
			get { return m_legendLabelMargin; }
			set { UpdateProperty(ref m_legendLabelMargin, value, "LegendLabelMargin"); }
		}
		private double m_legendLabelMargin = 2;


		/// <summary>
		/// Shared default for the legend and value label backgrounds, both as a flat color and
		/// wrapped in a GradientColor by GetDefaultValue.
		/// </summary>
		private static Color GetTemplateLabelBackgroundColor()
		{
			return Color.FromArgb(64, 192, 192, 192);
		}

		/// <summary>
		/// An instance method, not static, because the default text color follows the template's
		/// series color from GetTemplateColor.
		/// </summary>
		private Color GetTemplateLabelTextColor()
		{
			return GetTemplateColor();
		}

		private static FontFamily GetTemplateLabelFontFamily()
		{
			return null;
		}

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

		#endregion

		#region Value Label

		[ManuscriptProperty("Graph template value label background color", Default = "#40C0C0C0", ReadOnly = true)]
		public Color ValueLabelBackgroundColor
		{
			get { return m_valueLabelBackgroundColor; }
			set { UpdateProperty(ref m_valueLabelBackgroundColor, value, "ValueLabelBackgroundColor"); }
		}
		private Color m_valueLabelBackgroundColor = Color.FromArgb(64, 192, 192, 192);


		/// <summary>
		/// Same mirror setup as LegendLabelBackground, but the flat property is named with nameof,
		/// so renaming ValueLabelBackgroundColor keeps the attribute in step.
		/// </summary>
		[ManuscriptPropertyMirror("StartColor", nameof(ValueLabelBackgroundColor), TransferBack = nameof(GradientColor.ApplyLegacy))]
		[ManuscriptNestedProperty(TreatAsValueType = true)]

		public GradientColor ValueLabelBackground
		{
			get { return m_valueLabelBackground; }
			set { UpdateProperty(ref m_valueLabelBackground, value, "ValueLabelBackground"); }
		}
		/// <summary>
		/// Each template gets its own GradientColor instance from this initializer.
		/// </summary>
		private GradientColor m_valueLabelBackground = new GradientColor(Color.FromArgb(64, 192, 192, 192));

		[ManuscriptProperty("Graph template value label text color", Default = "Black")]
		public Color ValueLabelTextColor
		{
			get { return m_valueLabelTextColor; }
			set { UpdateProperty(ref m_valueLabelTextColor, value, "ValueLabelTextColor"); }
		}
		private Color m_valueLabelTextColor = Colors.Black;

		[ManuscriptProperty("Graph template value label font family")]
		public FontFamily ValueLabelFontFamily
		{
			get { return m_valueLabelFontFamily; }
			set { UpdateProperty(ref m_valueLabelFontFamily, value, "ValueLabelFontFamily"); }
		}
		private FontFamily m_valueLabelFontFamily; // no default value.

		[ManuscriptProperty("Graph template value label font size", Default = "12")]
		public double ValueLabelFontSize
		{
			get { return m_valueLabelFontSize; }
			set { UpdateProperty(ref m_valueLabelFontSize, value, "ValueLabelFontSize"); }
		}
		private double m_valueLabelFontSize = 12;

		[ManuscriptProperty("Graph template value label font style")]
		public FontStyle ValueLabelFontStyle
		{
			get { return m_valueLabelFontStyle; }
			set { UpdateProperty(ref m_valueLabelFontStyle, value, "ValueLabelFontStyle"); }
		}
		private FontStyle m_valueLabelFontStyle = FontStyles.Normal;

		[ManuscriptProperty("Graph template value label font weight")]
		public FontWeight ValueLabelFontWeight
		{
			get { return m_valueLabelFontWeight; }
			set { UpdateProperty(ref m_valueLabelFontWeight, value, "ValueLabelFontWeight"); }
		}
		private FontWeight m_valueLabelFontWeight = FontWeights.Normal;

		[ManuscriptProperty("Graph template value label font stretch")]
		public FontStretch ValueLabelFontStretch
		{
			get { return m_valueLabelFontStretch; }
			set { UpdateProperty(ref m_valueLabelFontStretch, value, "ValueLabelFontStretch"); }
		}
		private FontStretch m_valueLabelFontStretch = FontStretches.Normal;

		[ManuscriptProperty("Graph template value label border color")]
		public Color ValueLabelBorderColor
		{
			get { return m_valueLabelBorderColor; }
			set { UpdateProperty(ref m_valueLabelBorderColor, value, "ValueLabelBorderColor"); }
		}
		private Color m_valueLabelBorderColor = Colors.Gray;

		[ManuscriptProperty("Graph value legend label border width")]
		public double ValueLabelBorderWidth
		{
			get { return m_valueLabelBorderWidth; }
			set { UpdateProperty(ref m_valueLabelBorderWidth, value, "ValueLabelBorderWidth"); }
		}
		private double m_valueLabelBorderWidth = 1;

		[ManuscriptProperty("Rounded corners on graph template value label border")]
		public bool ValueLabelBorderRounding
		{
			get { return m_valueLabelBorderRounding; }
			set { UpdateProperty(ref m_valueLabelBorderRounding, value, "ValueLabelBorderRounding"); }
		}
		private bool m_valueLabelBorderRounding;

		[ManuscriptProperty("Graph template value label margin")]
		public double ValueLabelMargin
		{
			get { return m_valueLabelMargin; }
			set { UpdateProperty(ref m_valueLabelMargin, value, "ValueLabelMargin"); }
		}
		private double m_valueLabelMargin = 2;

		#endregion

		#region Axis Value Label
		
		[ManuscriptNestedProperty(TreatAsValueType = true)]
		[ManuscriptPropertyMirror("StartColor", nameof(AxisValueLabelBackgroundColor), TransferBack = nameof(GradientColor.ApplyLegacy))]
		public GradientColor AxisValueLabelBackground
		{
			get { return m_axisValueLabelBackground; }
			set { UpdateProperty(ref m_axisValueLabelBackground, value, "AxisValueLabelBackground"); }
		}
		private GradientColor m_axisValueLabelBackground = new GradientColor(Color.FromArgb(64, 192, 192, 192));


		[ManuscriptProperty("Graph template axis value label background color", Default = "#FFF5F5F5", ReadOnly = true)]
		public Color AxisValueLabelBackgroundColor
		{
			get { return m_axisValueLabelBackgroundColor; }
			set { UpdateProperty(ref m_axisValueLabelBackgroundColor, value, "AxisValueLabelBackgroundColor"); }
		}
		private Color m_axisValueLabelBackgroundColor = Color.FromArgb(64, 192, 192, 192);

		[ManuscriptProperty("Graph template axis value label text color", Default = "Black")]
		public Color AxisValueLabelTextColor
		{
			get { return m_axisValueLabelTextColor; }
			set { UpdateProperty(ref m_axisValueLabelTextColor, value, "AxisValueLabelTextColor"); }
		}
		private Color m_axisValueLabelTextColor = Colors.Black;

		[ManuscriptProperty("Graph template axis value label font family")]
		public FontFamily AxisValueLabelFontFamily
		{
			get { return m_axisValueLabelFontFamily; }
			set { UpdateProperty(ref m_axisValueLabelFontFamily, value, "AxisValueLabelFontFamily"); }
		}
		private FontFamily m_axisValueLabelFontFamily; // no default value.

		[ManuscriptProperty("Graph template axis value label font size", Default = "12")]
		public double AxisValueLabelFontSize
		{
			get { return m_axisValueLabelFontSize; }
			set { UpdateProperty(ref m_axisValueLabelFontSize, value, "AxisValueLabelFontSize"); }
		}
		private double m_axisValueLabelFontSize = 12;

		[ManuscriptProperty("Graph template axis value label font style")]
		public FontStyle AxisValueLabelFontStyle
		{
			get { return m_axisValueLabelFontStyle; }
			set { UpdateProperty(ref m_axisValueLabelFontStyle, value, "AxisValueLabelFontStyle"); }
		}
		private FontStyle m_axisValueLabelFontStyle = FontStyles.Normal;

		[ManuscriptProperty("Graph template axis value label font weight")]
		public FontWeight AxisValueLabelFontWeight
		{
			get { return m_axisValueLabelFontWeight; }
			set { UpdateProperty(ref m_axisValueLabelFontWeight, value, "AxisValueLabelFontWeight"); }
		}
		private FontWeight m_axisValueLabelFontWeight = FontWeights.Normal;

		[ManuscriptProperty("Graph template axis value label font stretch")]
		public FontStretch AxisValueLabelFontStretch
		{
			get { return m_axisValueLabelFontStretch; }
			set { UpdateProperty(ref m_axisValueLabelFontStretch, value, "AxisValueLabelFontStretch"); }
		}
		private FontStretch m_axisValueLabelFontStretch = FontStretches.Normal;

        [ManuscriptProperty("Graph template axis value label alignment")]
        public TextAlignment AxisValueLabelAlignment
        {
            get { return m_axisValueLabelAlignment; }
            set { UpdateProperty(ref m_axisValueLabelAlignment, value, "AxisValueLabelAlignment"); }
        }
        /// <summary>
        /// Allowed in a field initializer because GetTemplateTextAlignment is static. It is the
        /// same helper GetDefaultValue uses for this property.
        /// </summary>
        private TextAlignment m_axisValueLabelAlignment = GetTemplateTextAlignment();

        [ManuscriptProperty("Graph template axis value label border color")]
        public Color AxisValueLabelBorderColor
        {
            get { return m_axisValueLabelBorderColor; }
            set { UpdateProperty(ref m_axisValueLabelBorderColor, value, "AxisValueLabelBorderColor"); }
        }
        private Color m_axisValueLabelBorderColor = Colors.Gray;

		[ManuscriptProperty("Graph value axis value label border width")]
		public double AxisValueLabelBorderWidth
		{
			get { return m_axisValueLabelBorderWidth; }
			set { UpdateProperty(ref m_axisValueLabelBorderWidth, value, "AxisValueLabelBorderWidth"); }
		}
		private double m_axisValueLabelBorderWidth = 1;

		[ManuscriptProperty("Rounded corners on graph template axis value label border")]
		public bool AxisValueLabelBorderRounding
		{
			get { return m_axisValueLabelBorderRounding; }
			set { UpdateProperty(ref m_axisValueLabelBorderRounding, value, "AxisValueLabelBorderRounding"); }
		}
		private bool m_axisValueLabelBorderRounding;

		[ManuscriptProperty("Graph template axis value label margin")]
		public double AxisValueLabelMargin
		{
			get { return m_axisValueLabelMargin; }
			set { UpdateProperty(ref m_axisValueLabelMargin, value, "AxisValueLabelMargin"); }
		}
		private double m_axisValueLabelMargin = 2;

		[ManuscriptProperty("Graph template axis value label fit horizontally")]
		public HorizontalAlignment AxisValueLabelHorizontalAlignment
		{
			get { return m_axisValueLabelHorizontalAlignment; }
			set { UpdateProperty(ref m_axisValueLabelHorizontalAlignment, value, "AxisValueLabelHorizontalAlignment"); }
		}
		/// <summary>
		/// Stretch matches the value GetDefaultValue returns for AxisValueLabelHorizontalAlignment.
		/// </summary>
		private HorizontalAlignment m_axisValueLabelHorizontalAlignment = HorizontalAlignment.Stretch;

		#endregion

        #region Helpers

        /// <summary>
        /// Maps the index onto an 8-color cycle. Example: index 10 gives 10 % 8 = 2, so DarkGreen.
        /// A negative index gives a negative remainder in C#, which falls to the default case,
        /// Black.
        /// </summary>
        private Color GetTemplateColor()
		{
			// dark red, dark blue, dark green, magenta, red, blue, green, black
			switch (m_templateIndex % 8)
			{
				case 0: return Colors.DarkRed;
				case 1: return Colors.DarkBlue;
				case 2: return Colors.DarkGreen;
				case 3: return Colors.Magenta;
				case 4: return Colors.Red;
				case 5: return Colors.Blue;
				case 6: return Colors.Green;
				default: return Colors.Black;
			}
		}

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
		/// Integer division steps the width every 16 templates. Example: indices 0–15 give (0+1)*2
		/// = 2, indices 16–31 give (1+1)*2 = 4. The int result is widened to double on return.
		/// </summary>
		private double GetTemplateLineWidth()
		{
			if (m_defaultNoLine) return 0;
			else return (m_templateIndex / 16 + 1) * 2;
		}

		/// <summary>
		/// Flips every 8 templates, in step with the color cycle. Example: index 3 is solid
		/// Magenta, index 11 is dashed Magenta, and index 19 is solid Magenta again, at width 4.
		/// </summary>
		private LineDashStyle GetTemplateLineDashStyle()
		{
			if ((m_templateIndex / 8) % 2 == 0)
				return LineDashStyle.Solid;
			else
				return LineDashStyle.Dash;
		}

        /// <summary>
        /// Static so it can serve both the field initializer of m_axisValueLabelAlignment and
        /// GetDefaultValue.
        /// </summary>
        private static TextAlignment GetTemplateTextAlignment()
        {
            return TextAlignment.Left;
        }

        private static double GetTemplateBorderWidth()
		{
			return 0;
		}

		/// <summary>
		/// Casts the remainder straight to the enum, so it cycles through the MarkerStyle values 0
		/// to 5. Example: index 7 gives 7 % 6 = 1.
		/// </summary>
		private MarkerStyle GetTemplateMarkerStyle()
		{
			return (MarkerStyle)(m_templateIndex % 6);
		}

		/// <summary>
		/// Subtracting it lowers only the alpha, by 128 out of 255, because its RGB channels are 0.
		/// An opaque color ends at about half opacity.
		/// </summary>
		private static readonly Color HalfTransparent = Color.FromArgb(128, 0, 0, 0);

        #endregion

        #region IPropertyDefault Members

        /// <summary>
        /// Answers true for any name, including names GetDefaultValue does not handle. Every
        /// property added to the class therefore needs a case in the switch below, or resetting it
        /// throws.
        /// </summary>
        public bool HasDefaultValue(string propertyName)
		{
			// we have a default value for all properties.
			return true;
		}

		/// <summary>
		/// Recomputes each default from the helpers instead of reading fields, so it returns the
		/// template value even after a property has been edited. Names are matched case-sensitively
		/// against the property names.
		/// </summary>
		public object GetDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case "Color":
					return GetTemplateColor();
				case "ForecastColor":
					// Computed the same way the constructor sets m_forecastColor: the template
					// color with alpha lowered by HalfTransparent.
					return GetTemplateColor() - HalfTransparent;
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
				case "LineWidth":
				case "ForecastLineWidth":
					// Graph and forecast share one default width, so both are 0 when the template
					// was built with defaultNoLine.
					return GetTemplateLineWidth();
				case "BorderWidth":
				case "ForecastBorderWidth":
					return GetTemplateBorderWidth();
				case "LineDashStyle":
				case "ForecastLineDashStyle":
					return GetTemplateLineDashStyle();
				case "MarkerStyle":
				case "ForecastMarkerStyle":
					return GetTemplateMarkerStyle();
				case "MarkerColor":
					return GetTemplateColor();
				case "ForecastMarkerColor":
					return GetTemplateColor() - HalfTransparent;
				case "MarkerSize":
				case "ForecastMarkerSize":
					// Returns the constructor argument kept in m_defaultMarkerSize, not the
					// current MarkerSize.
					return m_defaultMarkerSize;
				case "LegendLabelBackground":
				case "ValueLabelBackground":
					// A new GradientColor is built on every call, so callers each receive their
					// own instance.
					return new GradientColor(GetTemplateLabelBackgroundColor());
				case "AxisValueLabelBackground":
					return new GradientColor(Colors.WhiteSmoke);
				case "LegendLabelBackgroundColor":
				case "ValueLabelBackgroundColor":
					return GetTemplateLabelBackgroundColor();
				case "AxisValueLabelBackgroundColor":
					return Colors.WhiteSmoke;
				case "LegendLabelTextColor":
				case "ValueLabelTextColor":
				case "AxisValueLabelTextColor":
					// The label text default is the series color from the template index, for all
					// three label kinds.
					return GetTemplateLabelTextColor();
				case "LegendLabelFontFamily":
				case "ValueLabelFontFamily":
				case "AxisValueLabelFontFamily":
					return GetTemplateLabelFontFamily();
				case "LegendLabelFontSize":
				case "ValueLabelFontSize":
				case "AxisValueLabelFontSize":
					return GetTemplateLabelFontSize();
				case "LegendLabelFontStyle":
				case "ValueLabelFontStyle":
				case "AxisValueLabelFontStyle":
					return GetTemplateLabelFontStyle();
				case "LegendLabelFontWeight":
				case "ValueLabelFontWeight":
				case "AxisValueLabelFontWeight":
					return GetTemplateLabelFontWeight();
				case "LegendLabelFontStretch":
				case "ValueLabelFontStretch":
				case "AxisValueLabelFontStretch":
					return GetTemplateLabelFontStretch();
				case "LegendLabelBorderColor":
				case "ValueLabelBorderColor":
				case "AxisValueLabelBorderColor":
					return GetTemplateLabelBorderColor();
				case "LegendLabelBorderWidth":
				case "ValueLabelBorderWidth":
				case "AxisValueLabelBorderWidth":
					return GetTemplateLabelBorderWidth();
				case "LegendLabelBorderRounding":
				case "ValueLabelBorderRounding":
				case "AxisValueLabelBorderRounding":
					return GetTemplateLabelBorderRounding();
				case "LegendLabelMargin":
				case "ValueLabelMargin":
				case "AxisValueLabelMargin":
					return GetTemplateLabelMargin();
                case "AxisValueLabelAlignment":
                    return GetTemplateTextAlignment();
                case "AxisValueLabelHorizontalAlignment":
					return HorizontalAlignment.Stretch;
				default:
					// Reached for any name without a case above, including null, which matches no
					// case.
					throw new ArgumentOutOfRangeException("propertyName", propertyName, "The property has no default value.");
			}
		}

		#endregion
	}
}
