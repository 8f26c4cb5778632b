using System;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	/// <summary>
	/// Defines the basic graph object with all properties shared between chart types.
	/// </summary>
	public class GraphProperties : OrderedChannelPropertiesBase, IGraphTemplate, ISeriesProperties
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GraphProperties"/> class.
		/// </summary>
		public GraphProperties()
		{
			// Glyphs is created up front so the nested property is never null on a new instance.
			// Its setter is protected, so outside code can change the glyph settings but cannot
			// swap the object.
			Glyphs = new GlyphsProperties();
		}

		private string m_inputChannelId;
		/// <summary>
		/// Gets or sets the identifier of the channel to use as data input.
		/// </summary>
		/// <value>
		/// The input channel id or an empty string if not needed.
		/// </value>
		[ManuscriptProperty("Input channel id", Default = "")]
		public string InputChannelId
		{
			get
			{
				return this.m_inputChannelId;
			}
			set
			{
				// The field is not initialised, so it reads null until it is set, although the
				// declared default is "".
				UpdateProperty(ref this.m_inputChannelId, value, "InputChannelId");
			}
		}

		/// <summary>
		/// Gets the glyph properties.
		/// </summary>
		/// <value>
		/// The glyph properties.
		/// </value>
		[ManuscriptNestedProperty]
		public GlyphsProperties Glyphs { get; protected set; }

		/// <summary>
		/// The field is initialised to match the declared default, so a fresh instance reports an
		/// empty string rather than null.
		/// </summary>
		private string m_customLegendText = string.Empty;
		/// <summary>
		/// Gets or sets the custom legend text.
		/// </summary>
		/// <value>
		/// The custom legend text.
		/// </value>
		[ManuscriptProperty("Custom legend text", Default = "")]
		public string CustomLegendText
		{
			get { return m_customLegendText; }
			set
			{
				// Setting the value goes through UpdateProperty with the property name, like the
				// other declared properties.
				UpdateProperty(ref this.m_customLegendText, value, "CustomLegendText");
			}
		}

		private Series m_series;
		/// <summary>
		/// The source data series.
		/// </summary>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public Series Series
		{
			get
			{
				return this.m_series;
			}
			set
			{
				// The series is a presentation value, kept apart from the properties declared with
				// ManuscriptProperty.
				UpdateProperty(ref this.m_series, value, "Series");
			}
		}

		private IExpressionContext m_expressionContext;
		/// <summary>
		/// Gets or sets the expression context used to evaluate expressions.
		/// </summary>
		/// <value>
		/// The expression context.
		/// </value>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public IExpressionContext ExpressionContext
		{
			get
			{
				return this.m_expressionContext;
			}
			set
			{
				// The context used to evaluate expressions, held as a presentation value.
				UpdateProperty(ref this.m_expressionContext, value, "ExpressionContext");
			}
		}

		private bool m_hasInputError;
		/// <summary>
		/// Gets or sets a value indicating whether this instance has an input error.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance has an input error; otherwise, <c>false</c>.
		/// </value>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public bool HasInputError
		{
			get
			{
				return m_hasInputError;
			}
			set
			{
				// The setter compares first, so repeating the current value raises no
				// notifications at all.
				if (m_hasInputError != value)
				{
					m_hasInputError = value;
					OnPropertyChanged("HasInputError");
					// LegendTextWithSuffix, FullDescriptionWithSuffix and ToolTipTextWithSuffix
					// are computed and have no setters. Each of them reads HasInputError to choose
					// between its own text and ErrorText, so all three must be announced whenever
					// the flag flips. If one of these notifications were dropped, a bound legend,
					// tooltip or description would keep showing the old text.
					OnPropertyChanged("LegendTextWithSuffix");
					OnPropertyChanged("FullDescriptionWithSuffix");
					OnPropertyChanged("ToolTipTextWithSuffix");
				}
			}
		}

		private bool m_hasForecast;
		/// <summary>
		/// Gets or sets a value indicating whether has forecasts.
		/// </summary>
		/// <value>
		/// True if a chart contains forecasts else false.
		/// </value>
		/// <remarks>
		/// Forecast data points has a projected boolean property set to true. 
		/// <see cref="Observation"/> has a <see cref="Observation.Projected"/> property for this.
		/// </remarks>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public bool HasForecast
		{
			get { return m_hasForecast; }
			// Per its remarks, forecast points are observations whose Projected property is true.
			// This flag tells whether the chart contains such points.
			set { UpdateProperty(ref this.m_hasForecast, value, "HasForecast"); }
		}

		private string m_errorText;
		/// <summary>
		/// Gets or sets the error text.
		/// </summary>
		/// <value>
		/// The error text.
		/// </value>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public string ErrorText
		{
			get
			{
				return this.m_errorText;
			}
			set
			{
				// String equality here compares content, so assigning an equal string raises no
				// notifications.
				if (m_errorText != value)
				{
					// ErrorText is the base text of all three suffixed strings while HasInputError
					// is true. They are therefore re-announced on every change, even when no error
					// is active. This keeps them correct if the flag is raised later without the
					// text changing again.
					m_errorText = value;
					OnPropertyChanged("ErrorText");
					OnPropertyChanged("LegendTextWithSuffix");
					OnPropertyChanged("FullDescriptionWithSuffix");
					OnPropertyChanged("ToolTipTextWithSuffix");
				}
			}
		}

		private GraphStyleSource m_graphStyleSource;
		/// <summary>
		/// Gets or sets the preferred source of styles.
		/// </summary>
		/// <value>
		/// The graph style source.
		/// </value>
		[ManuscriptProperty("Graph style source", Default = GraphStyleSource.Automatic)]
		public GraphStyleSource GraphStyleSource { get { return m_graphStyleSource; } set { UpdateProperty(ref this.m_graphStyleSource, value, "GraphStyleSource"); } }

		private TextMode m_legendMode;
		/// <summary>
		/// Gets or sets the legend mode.
		/// </summary>
		/// <value>
		/// The legend mode.
		/// </value>
		[ManuscriptProperty("Legend mode", Default = TextMode.Default)]
		public TextMode LegendMode
		{
			get
			{
				return this.m_legendMode;
			}
			set
			{
				UpdateProperty(ref this.m_legendMode, value, "LegendMode");
			}
		}

		private string m_legendText;
		/// <summary>
		/// Gets or sets the legend text.
		/// </summary>
		/// <value>
		/// The legend text.
		/// </value>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public string LegendText
		{
			get
			{
				return m_legendText;
			}
			set
			{
				// Assigning the same text again is ignored, so no change events are raised.
				if (this.m_legendText != value)
				{
					// Only LegendTextWithSuffix depends on LegendText, so only that computed
					// string is re-announced here. FullDescription and ToolTipText have their own
					// setters that notify their own suffixed forms.
					m_legendText = value;
					OnPropertyChanged("LegendText");
					OnPropertyChanged("LegendTextWithSuffix");
				}
			}
		}

		private string m_toolTipText;
		/// <summary>
		/// Gets or sets the tool tip text.
		/// </summary>
		/// <value>
		/// The tool tip text.
		/// </value>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public string ToolTipText
		{
			get
			{
				return m_toolTipText;
			}
			set
			{
				// Assigning the same text again is ignored, so no change events are raised.
				if (this.m_toolTipText != value)
				{
					this.m_toolTipText = value;

					OnPropertyChanged("ToolTipText");
					OnPropertyChanged("ToolTipTextWithSuffix");
				}
			}
		}

		private string m_fullDescription;
		/// <summary>
		/// Gets or sets the full description.
		/// </summary>
		/// <value>
		/// The full description.
		/// </value>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public string FullDescription
		{
			get
			{
				return m_fullDescription;
			}
			set
			{
				// Assigning the same text again is ignored, so no change events are raised.
				if (this.m_fullDescription != value)
				{
					this.m_fullDescription = value;

					OnPropertyChanged("FullDescription");
					OnPropertyChanged("FullDescriptionWithSuffix");
				}
			}
		}

		private string m_legendSuffix;
		/// <summary>
		/// Gets or sets the legend suffix.
		/// </summary>
		/// <value>
		/// The legend suffix.
		/// </value>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public string LegendSuffix
		{
			get
			{
				return m_legendSuffix;
			}
			set
			{
				if (this.m_legendSuffix != value)
				{
					// The suffix is appended to all three computed strings, so all three are
					// re-announced whenever it changes.
					this.m_legendSuffix = value;

					OnPropertyChanged("LegendSuffix");
					OnPropertyChanged("LegendTextWithSuffix");
					OnPropertyChanged("FullDescriptionWithSuffix");
					OnPropertyChanged("ToolTipTextWithSuffix");
				}
			}
		}

	  /// <summary>
		/// Gets the legend text with suffix.
		/// </summary>
		/// <value>
		/// The legend text with suffix.
		/// </value>
		public string LegendTextWithSuffix
		{
			get
			{
				// On an input error the error text replaces the legend text, but the suffix is
				// still appended to it.
				var baseText = (HasInputError == false) ? LegendText : ErrorText;
				var suffix = LegendSuffix;

				// When the base text is null, empty or whitespace, leading spaces and commas are
				// stripped from the suffix so the result does not start with a separator. For
				// example, a base of "" and a suffix of ", EUR" give "EUR", while a base of
				// "Sales" gives "Sales, EUR". Only leading characters are removed; trailing ones
				// are kept.
				if (string.IsNullOrWhiteSpace(baseText) && suffix != null)
				{
					return suffix.TrimStart(' ', ',');
				}
				else
				{
					// Concatenating with null yields the other operand, so a null suffix returns
					// the base text unchanged. When both parts are null the result is an empty
					// string, not null. A whitespace-only base with a null suffix falls through to
					// here and is returned as it stands.
					return baseText + suffix;
				}
			}
		}

		/// <summary>
		/// Gets the full description with suffix.
		/// </summary>
		/// <value>
		/// The full description with suffix.
		/// </value>
		public string FullDescriptionWithSuffix
		{
			get
			{
				// This follows the same rule as LegendTextWithSuffix, with FullDescription as the
				// text used when there is no input error. Any change to the trimming or error
				// handling should be made in all three getters alike.
				var baseText = (HasInputError == false) ? FullDescription : ErrorText;
				var suffix = LegendSuffix;

				// An empty or whitespace description keeps only the suffix, with its leading
				// spaces and commas trimmed off.
				if (string.IsNullOrWhiteSpace(baseText) && suffix != null)
				{
					return suffix.TrimStart(' ', ',');
				}
				else
				{
					return baseText + suffix;
				}
			}
		}

		/// <summary>
		/// Gets the tool tip text with suffix.
		/// </summary>
		/// <value>
		/// The tool tip text with suffix.
		/// </value>
		public string ToolTipTextWithSuffix
		{
			get
			{
				// This follows the same rule as LegendTextWithSuffix, with ToolTipText as the text
				// used when there is no input error.
				var baseText = (HasInputError == false) ? ToolTipText : ErrorText;
				var suffix = LegendSuffix;

				// An empty or whitespace tooltip keeps only the suffix, with its leading spaces
				// and commas trimmed off.
				if (string.IsNullOrWhiteSpace(baseText) && suffix != null)
				{
					return suffix.TrimStart(' ', ',');
				}
				else
				{
					return baseText + suffix;
				}
			}
		}

		private bool m_useCustomHeight;
		/// <summary>
		/// Gets or sets a value indicating whether we should use a custom height.
		/// </summary>
		/// <value><c>true</c> if using custom height; otherwise, <c>false</c>.</value>
		[ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
		public bool UseCustomHeight
		{
			get
			{
				return this.m_useCustomHeight;
			}
			set
			{
				// This flag is declared as pinning. Per the summary of Height, that height only
				// applies while the flag is true.
				UpdateProperty(ref this.m_useCustomHeight, value, "UseCustomHeight");
			}
		}

		private double m_height;
		/// <summary>
		/// Gets or sets the height in pixels when <see cref="UseCustomHeight"/> is <c>true</c>.
		/// </summary>
		/// <value>The height.</value>
		[ManuscriptProperty("Graph height", Default = 10.0)]
		public double Height
		{
			get
			{
				return this.m_height;
			}
			set
			{
				// Per its summary, this value is in pixels and only applies while UseCustomHeight
				// is true. It defaults to 10.0.
				UpdateProperty(ref this.m_height, value, "Height");
			}
		}

		/// <summary>
		/// The field is initialised to 50, matching the declared default of 50.0. Per its summary,
		/// it is used together with UseCustomBubbleSize.
		/// </summary>
		private double m_bubbleSize = 50;
		/// <summary>
		/// Gets or sets the bubble size.
		/// </summary>
		/// <value>The bubble size.</value>
		[ManuscriptProperty("Bubble size", Default = 50.0)]
		public double BubbleSize
		{
			get
			{
				return this.m_bubbleSize;
			}
			set
			{
				UpdateProperty(ref this.m_bubbleSize, value, "BubbleSize");
			}
		}

		private bool m_useCustomBubbleSize;
		/// <summary>
		/// Gets or sets a value indicating whether we should use a custom bubble size.
		/// </summary>
		/// <value><c>true</c> if using custom bubble size; otherwise, <c>false</c>.</value>
		[ManuscriptProperty("Use custom bubble size", Default = false, IsPinning = true)]
		public bool UseCustomBubbleSize
		{
			get
			{
				return this.m_useCustomBubbleSize;
			}
			set
			{
				// This flag is declared as pinning and pairs with BubbleSize.
				UpdateProperty(ref this.m_useCustomBubbleSize, value, "UseCustomBubbleSize");
			}
		}

		private double m_overhang;
		/// <summary>
		/// Gets or sets the controls how far the graph will overhang its boundaries (i.e. the width of the caps on a bar). 
		/// </summary>
		/// <value>The overhang.</value>
		[ManuscriptProperty("Graph overhang", Default = 0.0)]
		public double Overhang
		{
			get
			{
				return this.m_overhang;
			}
			set
			{
				// Overhang defaults to 0.0. Per its summary, it sets how far the graph extends
				// past its boundaries, such as the width of the caps on a bar. It pairs with
				// UseCustomOverhang.
				UpdateProperty(ref this.m_overhang, value, "Overhang");
			}
		}

		private bool m_useCustomOverhang;
		/// <summary>
		/// Gets or sets a value indicating whether we should use a custom overhang.
		/// </summary>
		/// <value><c>true</c> if using custom overhang; otherwise, <c>false</c>.</value>
		[ManuscriptProperty("Use custom overhang", Default = false, IsPinning = true)]
		public bool UseCustomOverhang
		{
			get
			{
				return this.m_useCustomOverhang;
			}
			set
			{
				// This flag is declared as pinning and pairs with Overhang.
				UpdateProperty(ref this.m_useCustomOverhang, value, "UseCustomOverhang");
			}
		}

		/// <summary>
		/// NaN is the initial value and matches the declared default. It is only replaced when a
		/// relative value is assigned.
		/// </summary>
		private double m_relativeValue = double.NaN;
		/// <summary>
		/// Gets or sets the relative value which is used for single value bars and gauges.
		/// </summary>
		/// <value>The relative value.</value>
		[ManuscriptProperty("Graph relative value", Default = double.NaN)]
		public double RelativeValue
		{
			get
			{
				return this.m_relativeValue;
			}
			set
			{
				// RelativeValue starts as NaN. Under plain ==, NaN never equals itself, so a
				// default comparison would treat every assignment of NaN as a change. The comparer
				// passed here is used to decide whether the property changed.
				UpdateProperty(ref this.m_relativeValue, value, DoubleExtension.IsEqualValue, "RelativeValue");
			}
		}

		private bool m_useCustomRelativeValue;
		/// <summary>
		/// Gets or sets a value indicating whether we should use the custom relative value in <see cref="RelativeValue"/>.
		/// </summary>
		/// <value><c>true</c> if using custom relative value; otherwise, <c>false</c>.</value>
		[ManuscriptProperty("Use custom relative value", Default = false, IsPinning = true)]
		public bool UseCustomRelativeValue
		{
			get
			{
				return this.m_useCustomRelativeValue;
			}
			set
			{
				// This flag is declared as pinning. Per its summary, it decides whether
				// RelativeValue is used.
				UpdateProperty(ref this.m_useCustomRelativeValue, value, "UseCustomRelativeValue");
			}
		}

		private bool m_includeNegativeValues;
		/// <summary>
		/// Gets or sets a value indicating whether to include negative values in distribution calculations for bubble size.
		/// </summary>
		/// <value><c>true</c> if negative values are included; otherwise, <c>false</c>.</value>
		[ManuscriptProperty("Graph show negative bubbles", Default = double.NaN)]
		public bool IncludeNegativeValues
		{
			get
			{
				return this.m_includeNegativeValues;
			}
			set
			{
				UpdateProperty(ref this.m_includeNegativeValues, value, "IncludeNegativeValues");
			}
		}

		private bool m_useCustomIncludeNegativeValues;
		/// <summary>
		/// Gets or sets a value indicating whether we should use a custom value to determine if negative values are included or not <see cref="IncludeNegativeValues"/>.
		/// </summary>
		/// <value><c>true</c> if using a custom value to determine if negative values are included or not; otherwise, <c>false</c>.</value>
		[ManuscriptProperty("Use custom show negative bubbles value", Default = false, IsPinning = true)]
		public bool UseCustomIncludeNegativeValues
		{
			get
			{
				return this.m_useCustomIncludeNegativeValues;
			}
			set
			{
				// This flag is declared as pinning. Per its summary, it decides whether
				// IncludeNegativeValues is used.
				UpdateProperty(ref this.m_useCustomIncludeNegativeValues, value, "UseCustomIncludeNegativeValues");
			}
		}

		private Color m_actualColor;
		/// <summary>
		/// Gets or sets the actual color which will be used.
		/// </summary>
		/// <value>The actual color.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public Color ActualColor
		{
			get
			{
				return this.m_actualColor;
			}
			set
			{
				// The Actual properties hold the resolved styles. They are marked as presentation
				// values, apart from the preferred ones in Color, BorderColor and the rest.
				UpdateProperty(ref this.m_actualColor, value, "ActualColor");
			}
		}

		private Color m_actualBorderColor;
		/// <summary>
		/// Gets or sets the actual border color which will be used.
		/// </summary>
		/// <value>The actual border color.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public Color ActualBorderColor
		{
			get { return this.m_actualBorderColor; }
			set { UpdateProperty(ref m_actualBorderColor, value, "ActualBorderColor"); }
		}

		private double m_actualLineWidth;
		/// <summary>
		/// Gets or sets the actual line width which will be used.
		/// </summary>
		/// <value>The actual line width.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public double ActualLineWidth
		{
			get
			{
				return this.m_actualLineWidth;
			}
			set
			{
				UpdateProperty(ref this.m_actualLineWidth, value, "ActualLineWidth");
			}
		}

		private double m_actualBorderWidth;
		/// <summary>
		/// Gets or sets the actual border width which will be used.
		/// </summary>
		/// <value>The actual border width.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public double ActualBorderWidth
		{
			get { return this.m_actualBorderWidth; }
			set { UpdateProperty(ref this.m_actualBorderWidth, value, "ActualBorderWidth"); }
		}

		private LineDashStyle m_actualLineDashStyle;
		/// <summary>
		/// Gets or sets the actual line dash style which will be used.
		/// </summary>
		/// <value>The actual line dash style.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public LineDashStyle ActualLineDashStyle
		{
			get
			{
				return this.m_actualLineDashStyle;
			}
			set
			{
				UpdateProperty(ref this.m_actualLineDashStyle, value, "ActualLineDashStyle");
			}
		}

		private MarkerStyle m_actualMarkerStyle;
		/// <summary>
		/// Gets or sets the actual marker style which will be used.
		/// </summary>
		/// <value>The actual marker style.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public MarkerStyle ActualMarkerStyle
		{
			get
			{
				return this.m_actualMarkerStyle;
			}
			set
			{
				UpdateProperty(ref this.m_actualMarkerStyle, value, "ActualMarkerStyle");
			}
		}

		private Color m_actualMarkerColor;
		/// <summary>
		/// Gets or sets the actual marker color which will be used.
		/// </summary>
		/// <value>The actual marker color.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public Color ActualMarkerColor
		{
			get
			{
				return this.m_actualMarkerColor;
			}
			set
			{
				UpdateProperty(ref this.m_actualMarkerColor, value, "ActualMarkerColor");
			}
		}

		private double m_actualMarkerSize;
		/// <summary>
		/// Gets or sets the actual marker size which will be used.
		/// </summary>
		/// <value>The actual marker size.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public double ActualMarkerSize
		{
			get
			{
				return this.m_actualMarkerSize;
			}
			set
			{
				UpdateProperty(ref this.m_actualMarkerSize, value, "ActualMarkerSize");
			}
		}

		/// <summary>
		/// The forecast Actual properties mirror the normal ones. Per their summaries, they are
		/// used for forecast bars and gauges.
		/// </summary>
		private Color m_actualForecastColor;
		/// <summary>
		/// Gets or sets the actual forecast color which will be used for forecast bars/gauge.
		/// </summary>
		/// <value>The actual forecast color.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public Color ActualForecastColor
		{
			get
			{
				return this.m_actualForecastColor;
			}
			set
			{
				UpdateProperty(ref this.m_actualForecastColor, value, "ActualForecastColor");
			}
		}

		private Color m_actualForecastBorderColor;
		/// <summary>
		/// Gets or sets the actual forecast border color which will be used for forecast bars/gauge.
		/// </summary>
		/// <value>The actual forecast border color.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public Color ActualForecastBorderColor
		{
			get { return this.m_actualForecastBorderColor; }
			set { UpdateProperty(ref this.m_actualForecastBorderColor, value, "ActualForecastBorderColor"); }
		}

		private double m_actualForecastLineWidth;
		/// <summary>
		/// Gets or sets the actual forecast line width which will be used for forecast bars/gauge.
		/// </summary>
		/// <value>The actual forecast line width.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public double ActualForecastLineWidth
		{
			get
			{
				return this.m_actualForecastLineWidth;
			}
			set
			{
				UpdateProperty(ref this.m_actualForecastLineWidth, value, "ActualForecastLineWidth");
			}
		}

		private double m_actualForecastBorderWidth;
		/// <summary>
		/// Gets or sets the actual forecast border width which will be used for forecast bars/gauge.
		/// </summary>
		/// <value>The actual forecast border width.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public double ActualForecastBorderWidth
		{
			get { return this.m_actualForecastBorderWidth; }
			set { UpdateProperty(ref this.m_actualForecastBorderWidth, value, "ActualForecastBorderWidth"); }
		}

		private LineDashStyle m_actualForecastLineDashStyle;
		/// <summary>
		/// Gets or sets the actual forecast line dash style which will be used for forecast bars/gauge.
		/// </summary>
		/// <value>The actual forecast line dash style.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public LineDashStyle ActualForecastLineDashStyle
		{
			get
			{
				return this.m_actualForecastLineDashStyle;
			}
			set
			{
				UpdateProperty(ref this.m_actualForecastLineDashStyle, value, "ActualForecastLineDashStyle");
			}
		}

		private MarkerStyle m_actualForecastMarkerStyle;
		/// <summary>
		/// Gets or sets the actual forecast marker style which will be used for forecast bars/gauge.
		/// </summary>
		/// <value>The actual forecast marker style.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public MarkerStyle ActualForecastMarkerStyle
		{
			get
			{
				return this.m_actualForecastMarkerStyle;
			}
			set
			{
				UpdateProperty(ref this.m_actualForecastMarkerStyle, value, "ActualForecastMarkerStyle");
			}
		}

		private Color m_actualForecastMarkerColor;
		/// <summary>
		/// Gets or sets the actual forecast marker color which will be used for forecast bars/gauge.
		/// </summary>
		/// <value>The actual forecast marker color.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public Color ActualForecastMarkerColor
		{
			get
			{
				return this.m_actualForecastMarkerColor;
			}
			set
			{
				UpdateProperty(ref this.m_actualForecastMarkerColor, value, "ActualForecastMarkerColor");
			}
		}

		private double m_actualForecastMarkerSize;
		/// <summary>
		/// Gets or sets the actual forecast marker size which will be used for forecast bars/gauge.
		/// </summary>
		/// <value>The actual forecast marker size.</value>
		[ZallaRen.Analytics.Document.ActualProperty,  ZallaRen.Analytics.Document.PresentationProperty]
		public double ActualForecastMarkerSize
		{
			get
			{
				return this.m_actualForecastMarkerSize;
			}
			set
			{
				UpdateProperty(ref this.m_actualForecastMarkerSize, value, "ActualForecastMarkerSize");
			}
		}

		private Color m_color;
		/// <summary>
		/// Gets or sets the preferred graph foreground color.
		/// </summary>
		/// <value>
		/// The color.
		/// </value>
		[ManuscriptProperty("Graph foreground color", Default = "DarkRed", IsStyle = true)]
		public Color Color
		{
			get
			{
				return this.m_color;
			}
			set
			{
				// Color and the other properties marked as style are the preferred values.
				// GraphStyleSource holds the preferred source of styles.
				UpdateProperty(ref this.m_color, value, "Color");
			}
		}

		private Color m_borderColor;
		/// <summary>
		/// Gets or sets the preferred graph border color.
		/// </summary>
		/// <value>
		/// The color of the border.
		/// </value>
		[ManuscriptProperty("Graph border color", Default = "Black", IsStyle = true)]
		public Color BorderColor { get { return m_borderColor; } set { UpdateProperty(ref this.m_borderColor, value, "BorderColor"); } }

		private double m_lineWidth;
		/// <summary>
		/// Gets or sets the width of the preferred graph line.
		/// </summary>
		/// <value>
		/// The width of the line.
		/// </value>
		[ManuscriptProperty("Line width", Default = 2.0, IsStyle = true)]
		public double LineWidth
		{
			get
			{
				return this.m_lineWidth;
			}
			set
			{
				UpdateProperty(ref this.m_lineWidth, value, "LineWidth");
			}
		}	

		private double m_borderWidth;
		/// <summary>
		/// Gets or sets the width of the preferred graph border.
		/// </summary>
		/// <value>
		/// The width of the border.
		/// </value>
		[ManuscriptProperty("Border width", Default = 0.0, IsStyle = true)]
		public double BorderWidth { get { return m_borderWidth; } set { UpdateProperty(ref this.m_borderWidth, value, "BorderWidth"); } }

		private LineDashStyle m_lineDashStyle;
		/// <summary>
		/// Gets or sets the preferred line dash style.
		/// </summary>
		/// <value>The line dash style.</value>
		[ManuscriptProperty("Line style", Default = LineDashStyle.Solid, IsStyle = true)]
		public LineDashStyle LineDashStyle { get { return m_lineDashStyle; } set { UpdateProperty(ref this.m_lineDashStyle, value, "LineDashStyle"); } }

		private MarkerStyle m_markerStyle;
		/// <summary>
		/// Gets or sets the style of the preferred graph marker.
		/// </summary>
		/// <value>The style of the marker.</value>
		[ManuscriptProperty("Graph marker style", Default = MarkerStyle.Square, IsStyle = true)]
		public MarkerStyle MarkerStyle
		{
			get
			{
				return this.m_markerStyle;
			}
			set
			{
				UpdateProperty(ref this.m_markerStyle, value, "MarkerStyle");
			}
		}

		private Color m_markerColor;
		/// <summary>
		/// Gets or sets the preferred graph marker color
		/// </summary>
		/// <value>
		/// The color of the marker.
		/// </value>
		[ManuscriptProperty("Graph marker color", Default = "DarkRed", IsStyle = true)]
		public Color MarkerColor
		{
			get
			{
				return this.m_markerColor;
			}
			set
			{
				UpdateProperty(ref this.m_markerColor, value, "MarkerColor");
			}
		}

		private double m_markerSize;
		/// <summary>
		/// Gets or sets the size of the preferred graph marker.
		/// </summary>
		/// <value>The size of the marker.</value>
		[ManuscriptProperty("Graph marker size", Default = 8.0, IsStyle = true)]
		public double MarkerSize
		{
			get
			{
				return this.m_markerSize;
			}
			set
			{
				UpdateProperty(ref this.m_markerSize, value, "MarkerSize");
			}
		}

		/// <summary>
		/// Each forecast style has the same declared default as its normal counterpart: DarkRed,
		/// Black, 2.0, 0.0, Solid, Square and 8.0. They look identical until they are changed.
		/// </summary>
		private Color m_forecastColor;
		/// <summary>
		/// Gets or sets the preferred forecast graph color.
		/// </summary>
		/// <value>
		/// The color.
		/// </value>
		[ManuscriptProperty("Graph forecast foreground color", Default = "DarkRed", IsStyle = true)]
		public Color ForecastColor
		{
			get
			{
				return m_forecastColor;
			}
			set
			{
				UpdateProperty(ref this.m_forecastColor, value, "ForecastColor");
			}
		}

		private Color m_forecastBorderColor;
		/// <summary>
		/// Gets or sets the preferred forecast graph border color.
		/// </summary>
		/// <value>
		/// The color of the border.
		/// </value>
		[ManuscriptProperty("Graph forecast border color", Default = "Black", IsStyle = true)]
		public Color ForecastBorderColor
		{
			get { return m_forecastBorderColor; }
			set { UpdateProperty(ref this.m_forecastBorderColor, value, "ForecastBorderColor"); }
		}

		private double m_forecastLineWidth;
		/// <summary>
		/// Gets or sets the width of the preferred forecast line.
		/// </summary>
		/// <value>
		/// The width of the line.
		/// </value>
		[ManuscriptProperty("Forecast line width", Default = 2.0, IsStyle = true)]
		public double ForecastLineWidth
		{
			get
			{
				return m_forecastLineWidth;
			}
			set
			{
				UpdateProperty(ref this.m_forecastLineWidth, value, "ForecastLineWidth");
			}
		}

		private double m_forecastBorderWidth;
		/// <summary>
		/// Gets or sets the width of the preferred forecast border.
		/// </summary>
		/// <value>
		/// The width of the border.
		/// </value>
		[ManuscriptProperty("Forecast border width", Default = 0.0, IsStyle = true)]
		public double ForecastBorderWidth
		{
			get { return m_forecastBorderWidth; }
			set { UpdateProperty(ref this.m_forecastBorderWidth, value, "ForecastBorderWidth"); }
		}

		private LineDashStyle m_forecastLineDashStyle;
		/// <summary>
		/// Gets or sets the preferred line dash style for forecasts.
		/// </summary>
		/// <value>The forecast line dash style.</value>
		[ManuscriptProperty("Forecast line style", Default = LineDashStyle.Solid, IsStyle = true)]
		public LineDashStyle ForecastLineDashStyle
		{
			get
			{
				return this.m_forecastLineDashStyle;
			}
			set
			{
				UpdateProperty(ref this.m_forecastLineDashStyle, value, "ForecastLineDashStyle");
			}
		}

		private MarkerStyle m_forecastMarkerStyle;
		/// <summary>
		/// Gets or sets the style of the preferred forecast graph marker.
		/// </summary>
		/// <value>The style of the forecast marker.</value>
		[ManuscriptProperty("Graph forecast marker style", Default = MarkerStyle.Square, IsStyle = true)]
		public MarkerStyle ForecastMarkerStyle
		{
			get
			{
				return this.m_forecastMarkerStyle;
			}
			set
			{
				UpdateProperty(ref this.m_forecastMarkerStyle, value, "ForecastMarkerStyle");
			}
		}

		private Color m_forecastMarkerColor;
		/// <summary>
		/// Gets or sets the preferred forecast graph marker color
		/// </summary>
		/// <value>
		/// The color of the forecast marker.
		/// </value>
		[ManuscriptProperty("Graph forecast marker color", Default = "DarkRed", IsStyle = true)]
		public Color ForecastMarkerColor
		{
			get
			{
				return this.m_forecastMarkerColor;
			}
			set
			{
				UpdateProperty(ref this.m_forecastMarkerColor, value, "ForecastMarkerColor");
			}
		}

		private double m_forecastMarkerSize;
		/// <summary>
		/// Gets or sets the size of the preferred forecast graph marker.
		/// </summary>
		/// <value>The size of the forecast marker.</value>
		[ManuscriptProperty("Graph forecast marker size", Default = 8.0, IsStyle = true)]
		public double ForecastMarkerSize
		{
			get
			{
				return this.m_forecastMarkerSize;
			}
			set
			{
				UpdateProperty(ref this.m_forecastMarkerSize, value, "ForecastMarkerSize");
			}
		}

		private IGraphTemplate m_template;
		/// <summary>
		/// Gets or sets the chart template.
		/// </summary>
		/// <value>The chart template.</value>
		[ZallaRen.Analytics.Document.PresentationProperty]
		public IGraphTemplate Template
		{
			get
			{
				return this.m_template;
			}
			set
			{
				// Template is typed as IGraphTemplate, which this class also implements, so
				// another GraphProperties can serve as the template.
				UpdateProperty(ref this.m_template, value, "Template");
			}
		}
	}
}
