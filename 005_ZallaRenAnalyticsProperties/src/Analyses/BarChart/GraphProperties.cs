/*
 * Holds the settings of one bar-chart graph channel and moves them between a keyed property store,
 * live objects and document variables. Properties marked ManuscriptProperty (legend options,
 * heights, line, border and marker styles, plus a "…Source" string for many of them) are
 * persisted. Presentation properties such as Series, HasInputError, the texts and the Actual*
 * values carry run-time state and raise change notifications. LoadRecordFromStoreGenerated fills
 * the object from a store, falling back first to IPropertyDefault and then to fixed defaults.
 * ApplyVariablesGenerated, registered by the static constructor, rewrites a store by resolving
 * "Variable\\" sources into values, and ApplyTo copies values into another instance under an
 * optional filter. GradientColor is kept in step with Color, and ForecastGradientColor with
 * ForecastColor, in both the variable and the load paths.
 */
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart {
	/// <summary>
	/// Derives from OrderedChannelPropertiesBase. Both overrides below call the base version first,
	/// so base-class values are always in place before this class sets its own. The class also
	/// implements IGraphTemplate and ISeriesProperties, whose members are met by the public
	/// properties declared here.
	/// </summary>
	[System.CLSCompliantAttribute(false)]
	[ZallaRen.AnalyticsProperties.ManuscriptGeneratorAttribute]
	public class GraphProperties : ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase, IGraphTemplate, ISeriesProperties {
		/// <summary>
		/// Run-time series. Its property is JsonIgnore'd and LoadRecordFromStoreGenerated never
		/// reads it, so only direct assignment or ApplyTo sets it.
		/// </summary>
		private ZallaRen.Common.Entities.Series m_series;
		/// <summary>
		/// While true, the three *WithSuffix getters show ErrorText instead of the legend,
		/// description and tooltip texts.
		/// </summary>
		private bool m_hasInputError;
		private string m_errorText;
		private bool m_hasForecast;
		/// <summary>
		/// Plain legend text. LegendTextWithSuffix appends LegendSuffix to it.
		/// </summary>
		private string m_legendText;
		/// <summary>
		/// Appended to all three display texts, so a change to it affects every *WithSuffix getter.
		/// </summary>
		private string m_legendSuffix;
		/// <summary>
		/// Starts at the enum's zero value. LoadRecordFromStoreGenerated later sets
		/// TextMode.Default when neither the store nor IPropertyDefault provides a value.
		/// </summary>
		private ZallaRen.AnalyticsProperties.Analyses.Common.TextMode m_legendMode;
		/// <summary>
		/// Initialised to string.Empty, which matches the attribute's Default of "" and the load
		/// fallback.
		/// </summary>
		private string m_inputChannelId = string.Empty;
		private string m_customLegendText = string.Empty;
		/// <summary>
		/// Run-time expression context. Like Series, it is JsonIgnore'd and is not read from the
		/// store.
		/// </summary>
		private ZallaRen.AnalyticsProperties.IExpressionContextData m_expressionContext;
		private ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource m_graphStyleSource;
		/// <summary>
		/// The Actual* gradient fields start from default(Color). They hold resolved display values
		/// that callers assign through the setters, and the store never loads them.
		/// </summary>
		private ZallaRen.AnalyticsProperties.Analyses.GradientColor m_actualGradientColor = new ZallaRen.AnalyticsProperties.Analyses.GradientColor(default(System.Windows.Media.Color));
		private ZallaRen.AnalyticsProperties.Analyses.GradientColor m_actualGradientColorTwo = new ZallaRen.AnalyticsProperties.Analyses.GradientColor(default(System.Windows.Media.Color));
		private ZallaRen.AnalyticsProperties.Analyses.GradientColor m_actualForecastGradientColor = new ZallaRen.AnalyticsProperties.Analyses.GradientColor(default(System.Windows.Media.Color));
		private ZallaRen.AnalyticsProperties.Analyses.GradientColor m_actualForecastGradientColorTwo = new ZallaRen.AnalyticsProperties.Analyses.GradientColor(default(System.Windows.Media.Color));
		/// <summary>
		/// Resolved display styles for the normal part of the graph. Each has a configurable
		/// counterpart without the "actual" prefix further down.
		/// </summary>
		private System.Windows.Media.Color m_actualColor;
		private System.Windows.Media.Color m_actualBorderColor;
		private double m_actualLineWidth;
		private double m_actualBorderWidth;
		private ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_actualLineDashStyle;
		private double m_actualMarkerSize;
		private System.Windows.Media.Color m_actualMarkerColor;
		private ZallaRen.Common.Enums.MarkerStyle m_actualMarkerStyle;
		/// <summary>
		/// Resolved display styles for the forecast part, mirroring the set above.
		/// </summary>
		private System.Windows.Media.Color m_actualForecastColor;
		private System.Windows.Media.Color m_actualForecastBorderColor;
		private double m_actualForecastLineWidth;
		private double m_actualForecastBorderWidth;
		private ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_actualForecastLineDashStyle;
		private double m_actualForecastMarkerSize;
		private System.Windows.Media.Color m_actualForecastMarkerColor;
		private ZallaRen.Common.Enums.MarkerStyle m_actualForecastMarkerStyle;
		/// <summary>
		/// Legacy single color. It is tied to m_gradientColor by the mirror attribute on
		/// GradientColor.
		/// </summary>
		private System.Windows.Media.Color m_color;
		/// <summary>
		/// The four configurable gradients start at DarkRed. This is the same name used in their
		/// attributes' Default and in the converter fallback of LoadRecordFromStoreGenerated.
		/// </summary>
		private ZallaRen.AnalyticsProperties.Analyses.GradientColor m_gradientColor = new ZallaRen.AnalyticsProperties.Analyses.GradientColor(System.Windows.Media.Colors.DarkRed);
		private ZallaRen.AnalyticsProperties.Analyses.GradientColor m_gradientColorTwo = new ZallaRen.AnalyticsProperties.Analyses.GradientColor(System.Windows.Media.Colors.DarkRed);
		private System.Windows.Media.Color m_borderColor;
		private double m_lineWidth;
		private double m_borderWidth;
		private ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_lineDashStyle;
		private ZallaRen.Common.Enums.MarkerStyle m_markerStyle;
		private System.Windows.Media.Color m_markerColor;
		private double m_markerSize;
		private System.Windows.Media.Color m_forecastColor;
		private ZallaRen.AnalyticsProperties.Analyses.GradientColor m_forecastGradientColor = new ZallaRen.AnalyticsProperties.Analyses.GradientColor(System.Windows.Media.Colors.DarkRed);
		private ZallaRen.AnalyticsProperties.Analyses.GradientColor m_forecastGradientColorTwo = new ZallaRen.AnalyticsProperties.Analyses.GradientColor(System.Windows.Media.Colors.DarkRed);
		private System.Windows.Media.Color m_forecastBorderColor;
		private double m_forecastLineWidth;
		private double m_forecastBorderWidth;
		private ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_forecastLineDashStyle;
		private double m_forecastMarkerSize;
		private System.Windows.Media.Color m_forecastMarkerColor;
		private ZallaRen.Common.Enums.MarkerStyle m_forecastMarkerStyle;
		/// <summary>
		/// Starts at 0. The load path sets 10 when neither the store nor IPropertyDefault supplies
		/// a height.
		/// </summary>
		private double m_height;
		/// <summary>
		/// Each UseCustom* flag pairs with the value after it: Height, Overhang, RelativeValue,
		/// IncludeNegativeValues and BubbleSize.
		/// </summary>
		private bool m_useCustomHeight;
		private string m_fullDescription;
		private bool m_useCustomOverhang;
		private double m_overhang;
		/// <summary>
		/// NaN is the starting value and also the load fallback. RelativeValue's setter therefore
		/// uses a NaN-aware comparison.
		/// </summary>
		private double m_relativeValue = double.NaN;
		private string m_toolTipText;
		private bool m_useCustomRelativeValue;
		private bool m_useCustomIncludeNegativeValues;
		private bool m_includeNegativeValues;
		private bool m_useCustomBubbleSize;
		/// <summary>
		/// Matches the BubbleSize attribute Default of 50.0 and the load fallback of 50.
		/// </summary>
		private double m_bubbleSize = 50;
		/// <summary>
		/// Each *Source field holds a string. When it begins with "Variable\\",
		/// ApplyVariablesGenerated uses the whole string as a key into the document variables and
		/// writes the resolved value over the paired property.
		/// </summary>
		private string m_legendModeSource;
		private string m_inputChannelIdSource;
		private string m_customLegendTextSource;
		private string m_graphStyleSourceSource;
		private string m_heightSource;
		private string m_bubbleSizeSource;
		private string m_overhangSource;
		private string m_relativeValueSource;
		private string m_includeNegativeValuesSource;
		private string m_gradientColorSource;
		private string m_gradientColorTwoSource;
		private string m_borderColorSource;
		private string m_lineWidthSource;
		private string m_borderWidthSource;
		private string m_lineDashStyleSource;
		private string m_markerStyleSource;
		private string m_markerColorSource;
		private string m_markerSizeSource;
		private string m_forecastGradientColorSource;
		private string m_forecastGradientColorTwoSource;
		private string m_forecastBorderColorSource;
		private string m_forecastLineWidthSource;
		private string m_forecastBorderWidthSource;
		private string m_forecastLineDashStyleSource;
		private string m_forecastMarkerStyleSource;
		private string m_forecastMarkerColorSource;
		private string m_forecastMarkerSizeSource;

		/// <summary>
		/// Presentation-only and excluded from JSON. ApplyTo copies it by reference.
		/// </summary>
		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		[System.Text.Json.Serialization.JsonIgnoreAttribute]
		public ZallaRen.Common.Entities.Series Series {
			get {
				return this.m_series;
			}
			set {
				// UpdateProperty takes the backing field by ref plus the property name. Most value
				// properties use it; the text properties below compare and raise by hand so they
				// can also notify the names that depend on them.
				base.UpdateProperty(ref this.m_series, value, "Series");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public bool HasInputError {
			get {
				return this.m_hasInputError;
			}
			// Compared and raised by hand instead of through UpdateProperty, so that the three
			// *WithSuffix properties, which use ErrorText while this flag is true, are also
			// notified.
			set {
				if (this.m_hasInputError != value) {
					this.m_hasInputError = value;
					this.OnPropertyChanged("HasInputError");
					this.OnPropertyChanged("LegendTextWithSuffix");
					this.OnPropertyChanged("FullDescriptionWithSuffix");
					this.OnPropertyChanged("ToolTipTextWithSuffix");
				}
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public bool HasForecast {
			get {
				return this.m_hasForecast;
			}
			set {
				base.UpdateProperty(ref this.m_hasForecast, value, "HasForecast");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public string ErrorText {
			get {
				return this.m_errorText;
			}
			set {
				// All three *WithSuffix getters read ErrorText whenever HasInputError is true, so
				// each one is raised as well.
				if (this.m_errorText != value) {
					this.m_errorText = value;
					this.OnPropertyChanged("ErrorText");
					this.OnPropertyChanged("LegendTextWithSuffix");
					this.OnPropertyChanged("FullDescriptionWithSuffix");
					this.OnPropertyChanged("ToolTipTextWithSuffix");
				}
			}
		}

		/// <summary>
		/// The stored value is resolved by ApplyVariablesGenerated when LegendModeSource names a
		/// variable.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Legend mode", Default = ZallaRen.AnalyticsProperties.Analyses.Common.TextMode.Default)]
		public ZallaRen.AnalyticsProperties.Analyses.Common.TextMode LegendMode {
			get {
				return this.m_legendMode;
			}
			set {
				base.UpdateProperty(ref this.m_legendMode, value, "LegendMode");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public string LegendText {
			get {
				return this.m_legendText;
			}
			set {
				// Only LegendTextWithSuffix reads LegendText, so only that dependent name is
				// raised besides LegendText itself.
				if (this.m_legendText != value) {
					this.m_legendText = value;
					this.OnPropertyChanged("LegendText");
					this.OnPropertyChanged("LegendTextWithSuffix");
				}
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public string ToolTipText {
			get {
				return this.m_toolTipText;
			}
			set {
				// Only ToolTipTextWithSuffix reads this text, so it is the one dependent name
				// raised.
				if (this.m_toolTipText != value) {
					this.m_toolTipText = value;
					this.OnPropertyChanged("ToolTipText");
					this.OnPropertyChanged("ToolTipTextWithSuffix");
				}
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public string FullDescription {
			get {
				return this.m_fullDescription;
			}
			set {
				// Only FullDescriptionWithSuffix depends on this text.
				if (this.m_fullDescription != value) {
					this.m_fullDescription = value;
					this.OnPropertyChanged("FullDescription");
					this.OnPropertyChanged("FullDescriptionWithSuffix");
				}
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public string LegendSuffix {
			get {
				return this.m_legendSuffix;
			}
			set {
				// All three *WithSuffix getters append LegendSuffix, so each one is raised.
				// Skipping any of them would leave a bound view showing a stale combined text.
				if (this.m_legendSuffix != value) {
					this.m_legendSuffix = value;
					this.OnPropertyChanged("LegendSuffix");
					this.OnPropertyChanged("LegendTextWithSuffix");
					this.OnPropertyChanged("FullDescriptionWithSuffix");
					this.OnPropertyChanged("ToolTipTextWithSuffix");
				}
			}
		}

		/// <summary>
		/// Computed on every read with no backing field. Change notifications for it come from the
		/// setters of HasInputError, ErrorText, LegendText and LegendSuffix.
		/// </summary>
		public string LegendTextWithSuffix {
			get {
				// ErrorText takes over whenever HasInputError is set, even if LegendText holds
				// text.
				string item1 = this.HasInputError ? this.ErrorText : this.LegendText;
				string item2 = this.LegendSuffix;
				// With no usable text, the suffix stands alone and its leading spaces and commas
				// are removed. For example, LegendText null with suffix ", forecast" gives
				// "forecast", while LegendText "Sales" gives "Sales, forecast". The check needs a
				// non-null suffix; otherwise the fall-through below is taken.
				if ((string.IsNullOrWhiteSpace(item1) && item2 != null)) {
					return item2.TrimStart(new char[] {
							' ',
							','});
				}
				// C# concatenation treats null as empty. Both parts null give "", and a
				// whitespace-only text with a null suffix is returned unchanged.
				return (item1 + item2);
			}
		}

		public string FullDescriptionWithSuffix {
			get {
				// Same rule as LegendTextWithSuffix, but the base text is FullDescription.
				string item1 = this.HasInputError ? this.ErrorText : this.FullDescription;
				string item2 = this.LegendSuffix;
				// Example: FullDescription "  " and suffix " ,x" give "x", because TrimStart
				// removes every leading space and comma.
				if ((string.IsNullOrWhiteSpace(item1) && item2 != null)) {
					return item2.TrimStart(new char[] {
							' ',
							','});
				}
				return (item1 + item2);
			}
		}

		public string ToolTipTextWithSuffix {
			get {
				// Same rule again, based on ToolTipText.
				string item1 = this.HasInputError ? this.ErrorText : this.ToolTipText;
				string item2 = this.LegendSuffix;
				if ((string.IsNullOrWhiteSpace(item1) && item2 != null)) {
					return item2.TrimStart(new char[] {
							' ',
							','});
				}
				return (item1 + item2);
			}
		}

		/// <summary>
		/// Defaults to "". The load path also assigns null when IPropertyDefault supplies a null
		/// default for it.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Input channel id", Default = "")]
		public string InputChannelId {
			get {
				return this.m_inputChannelId;
			}
			set {
				base.UpdateProperty(ref this.m_inputChannelId, value, "InputChannelId");
			}
		}

		/// <summary>
		/// Same default and load rules as InputChannelId.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Custom legend text", Default = "")]
		public string CustomLegendText {
			get {
				return this.m_customLegendText;
			}
			set {
				base.UpdateProperty(ref this.m_customLegendText, value, "CustomLegendText");
			}
		}

		/// <summary>
		/// Presentation-only and excluded from JSON. It is neither loaded nor variable-resolved
		/// here, only copied by ApplyTo.
		/// </summary>
		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		[System.Text.Json.Serialization.JsonIgnoreAttribute]
		public ZallaRen.AnalyticsProperties.IExpressionContextData ExpressionContext {
			get {
				return this.m_expressionContext;
			}
			set {
				base.UpdateProperty(ref this.m_expressionContext, value, "ExpressionContext");
			}
		}

		/// <summary>
		/// Falls back to Automatic on load. It can be overridden by a variable through
		/// GraphStyleSourceSource.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph style source", Default = ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource.Automatic)]
		public ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource GraphStyleSource {
			get {
				return this.m_graphStyleSource;
			}
			set {
				base.UpdateProperty(ref this.m_graphStyleSource, value, "GraphStyleSource");
			}
		}

		/// <summary>
		/// Nested settings object with an init-only setter. ApplyTo therefore copies into the
		/// target's existing instance, and the load path fills the existing instance in place
		/// instead of replacing it.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute()]
		public GlyphsProperties Glyphs { get; protected init; } = new GlyphsProperties ();

		/// <summary>
		/// The Actual* properties are presentation values. ApplyTo copies them, but the store does
		/// not load them.
		/// </summary>
		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public ZallaRen.AnalyticsProperties.Analyses.GradientColor ActualGradientColor {
			get {
				return this.m_actualGradientColor;
			}
			set {
				base.UpdateProperty(ref this.m_actualGradientColor, value, "ActualGradientColor");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public ZallaRen.AnalyticsProperties.Analyses.GradientColor ActualGradientColorTwo {
			get {
				return this.m_actualGradientColorTwo;
			}
			set {
				base.UpdateProperty(ref this.m_actualGradientColorTwo, value, "ActualGradientColorTwo");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public ZallaRen.AnalyticsProperties.Analyses.GradientColor ActualForecastGradientColor {
			get {
				return this.m_actualForecastGradientColor;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastGradientColor, value, "ActualForecastGradientColor");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public ZallaRen.AnalyticsProperties.Analyses.GradientColor ActualForecastGradientColorTwo {
			get {
				return this.m_actualForecastGradientColorTwo;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastGradientColorTwo, value, "ActualForecastGradientColorTwo");
			}
		}

		/// <summary>
		/// Resolved single colors, distinct from the configurable Color and GradientColor.
		/// </summary>
		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public System.Windows.Media.Color ActualColor {
			get {
				return this.m_actualColor;
			}
			set {
				base.UpdateProperty(ref this.m_actualColor, value, "ActualColor");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public System.Windows.Media.Color ActualBorderColor {
			get {
				return this.m_actualBorderColor;
			}
			set {
				base.UpdateProperty(ref this.m_actualBorderColor, value, "ActualBorderColor");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public double ActualLineWidth {
			get {
				return this.m_actualLineWidth;
			}
			set {
				base.UpdateProperty(ref this.m_actualLineWidth, value, "ActualLineWidth");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public double ActualBorderWidth {
			get {
				return this.m_actualBorderWidth;
			}
			set {
				base.UpdateProperty(ref this.m_actualBorderWidth, value, "ActualBorderWidth");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public ZallaRen.AnalyticsProperties.Analyses.LineDashStyle ActualLineDashStyle {
			get {
				return this.m_actualLineDashStyle;
			}
			set {
				base.UpdateProperty(ref this.m_actualLineDashStyle, value, "ActualLineDashStyle");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public ZallaRen.Common.Enums.MarkerStyle ActualMarkerStyle {
			get {
				return this.m_actualMarkerStyle;
			}
			set {
				base.UpdateProperty(ref this.m_actualMarkerStyle, value, "ActualMarkerStyle");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public System.Windows.Media.Color ActualMarkerColor {
			get {
				return this.m_actualMarkerColor;
			}
			set {
				base.UpdateProperty(ref this.m_actualMarkerColor, value, "ActualMarkerColor");
			}
		}

		/// <summary>
		/// ActualMarkerSize and its neighbours complete the resolved style for the non-forecast
		/// part.
		/// </summary>
		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public double ActualMarkerSize {
			get {
				return this.m_actualMarkerSize;
			}
			set {
				base.UpdateProperty(ref this.m_actualMarkerSize, value, "ActualMarkerSize");
			}
		}

		/// <summary>
		/// Resolved forecast styles. ApplyTo copies them one by one in the same order as the
		/// non-forecast group.
		/// </summary>
		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public System.Windows.Media.Color ActualForecastColor {
			get {
				return this.m_actualForecastColor;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastColor, value, "ActualForecastColor");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public System.Windows.Media.Color ActualForecastBorderColor {
			get {
				return this.m_actualForecastBorderColor;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastBorderColor, value, "ActualForecastBorderColor");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public double ActualForecastLineWidth {
			get {
				return this.m_actualForecastLineWidth;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastLineWidth, value, "ActualForecastLineWidth");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public double ActualForecastBorderWidth {
			get {
				return this.m_actualForecastBorderWidth;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastBorderWidth, value, "ActualForecastBorderWidth");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public ZallaRen.AnalyticsProperties.Analyses.LineDashStyle ActualForecastLineDashStyle {
			get {
				return this.m_actualForecastLineDashStyle;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastLineDashStyle, value, "ActualForecastLineDashStyle");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public ZallaRen.Common.Enums.MarkerStyle ActualForecastMarkerStyle {
			get {
				return this.m_actualForecastMarkerStyle;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastMarkerStyle, value, "ActualForecastMarkerStyle");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public System.Windows.Media.Color ActualForecastMarkerColor {
			get {
				return this.m_actualForecastMarkerColor;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastMarkerColor, value, "ActualForecastMarkerColor");
			}
		}

		[ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
		public double ActualForecastMarkerSize {
			get {
				return this.m_actualForecastMarkerSize;
			}
			set {
				base.UpdateProperty(ref this.m_actualForecastMarkerSize, value, "ActualForecastMarkerSize");
			}
		}

		/// <summary>
		/// Marked ReadOnly and JsonIgnore'd. It is still read from the store on load, and
		/// ApplyVariablesGenerated writes it when GradientColorSource resolves.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph foreground color", Default = "DarkRed", ReadOnly = true)]
		[System.Text.Json.Serialization.JsonIgnoreAttribute]
		public System.Windows.Media.Color Color {
			get {
				return this.m_color;
			}
			set {
				base.UpdateProperty(ref this.m_color, value, "Color");
			}
		}

		/// <summary>
		/// The mirror attribute links GradientColor.StartColor to Color. ApplyVariablesGenerated
		/// stores the resolved StartColor under "Color", and LoadRecordFromStoreGenerated feeds
		/// Color back through GradientColor.ApplyLegacy.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyMirror("StartColor", "Color", TransferBack = "ApplyLegacy")]
		public ZallaRen.AnalyticsProperties.Analyses.GradientColor GradientColor {
			get {
				return this.m_gradientColor;
			}
			set {
				// The reference is stored as given. ApplyTo avoids sharing by building a fresh
				// GradientColor for the target.
				base.UpdateProperty(ref this.m_gradientColor, value, "GradientColor");
			}
		}

		/// <summary>
		/// Has no mirror attribute, so neither ApplyVariablesGenerated nor the load path applies a
		/// legacy color to it.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
		public ZallaRen.AnalyticsProperties.Analyses.GradientColor GradientColorTwo {
			get {
				return this.m_gradientColorTwo;
			}
			set {
				base.UpdateProperty(ref this.m_gradientColorTwo, value, "GradientColorTwo");
			}
		}

		/// <summary>
		/// Each IsStyle property's attribute Default is the same constant the load path falls back
		/// to when the store and IPropertyDefault are both silent. Here that constant is "Black"
		/// through the converter.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph border color", Default = "Black", IsStyle = true)]
		public System.Windows.Media.Color BorderColor {
			get {
				return this.m_borderColor;
			}
			set {
				base.UpdateProperty(ref this.m_borderColor, value, "BorderColor");
			}
		}

		/// <summary>
		/// Load fallback is 2.0, and 0.0 for BorderWidth below.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Line width", Default = 2.0d, IsStyle = true)]
		public double LineWidth {
			get {
				return this.m_lineWidth;
			}
			set {
				base.UpdateProperty(ref this.m_lineWidth, value, "LineWidth");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Border width", Default = 0.0d, IsStyle = true)]
		public double BorderWidth {
			get {
				return this.m_borderWidth;
			}
			set {
				base.UpdateProperty(ref this.m_borderWidth, value, "BorderWidth");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Line style", Default = ZallaRen.AnalyticsProperties.Analyses.LineDashStyle.Solid, IsStyle = true)]
		public ZallaRen.AnalyticsProperties.Analyses.LineDashStyle LineDashStyle {
			get {
				return this.m_lineDashStyle;
			}
			set {
				base.UpdateProperty(ref this.m_lineDashStyle, value, "LineDashStyle");
			}
		}

		/// <summary>
		/// Load fallback is MarkerStyle.Square, with MarkerColor DarkRed and MarkerSize 8 after it.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph marker style", Default = ZallaRen.Common.Enums.MarkerStyle.Square, IsStyle = true)]
		public ZallaRen.Common.Enums.MarkerStyle MarkerStyle {
			get {
				return this.m_markerStyle;
			}
			set {
				base.UpdateProperty(ref this.m_markerStyle, value, "MarkerStyle");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph marker color", Default = "DarkRed", IsStyle = true)]
		public System.Windows.Media.Color MarkerColor {
			get {
				return this.m_markerColor;
			}
			set {
				base.UpdateProperty(ref this.m_markerColor, value, "MarkerColor");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph marker size", Default = 8.0d, IsStyle = true)]
		public double MarkerSize {
			get {
				return this.m_markerSize;
			}
			set {
				base.UpdateProperty(ref this.m_markerSize, value, "MarkerSize");
			}
		}

		/// <summary>
		/// Forecast counterpart of Color: read-only, excluded from JSON, and written by the
		/// ForecastGradientColorSource resolution.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast foreground color", Default = "DarkRed", ReadOnly = true)]
		[System.Text.Json.Serialization.JsonIgnoreAttribute]
		public System.Windows.Media.Color ForecastColor {
			get {
				return this.m_forecastColor;
			}
			set {
				base.UpdateProperty(ref this.m_forecastColor, value, "ForecastColor");
			}
		}

		/// <summary>
		/// Mirrors StartColor to ForecastColor in the same way GradientColor mirrors to Color.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyMirror("StartColor", "ForecastColor", TransferBack = "ApplyLegacy")]
		public ZallaRen.AnalyticsProperties.Analyses.GradientColor ForecastGradientColor {
			get {
				return this.m_forecastGradientColor;
			}
			set {
				base.UpdateProperty(ref this.m_forecastGradientColor, value, "ForecastGradientColor");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
		public ZallaRen.AnalyticsProperties.Analyses.GradientColor ForecastGradientColorTwo {
			get {
				return this.m_forecastGradientColorTwo;
			}
			set {
				base.UpdateProperty(ref this.m_forecastGradientColorTwo, value, "ForecastGradientColorTwo");
			}
		}

		/// <summary>
		/// The forecast styles repeat the non-forecast defaults: Black border, width 2 and 0,
		/// Solid, Square, DarkRed and size 8.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast border color", Default = "Black", IsStyle = true)]
		public System.Windows.Media.Color ForecastBorderColor {
			get {
				return this.m_forecastBorderColor;
			}
			set {
				base.UpdateProperty(ref this.m_forecastBorderColor, value, "ForecastBorderColor");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Forecast line width", Default = 2.0d, IsStyle = true)]
		public double ForecastLineWidth {
			get {
				return this.m_forecastLineWidth;
			}
			set {
				base.UpdateProperty(ref this.m_forecastLineWidth, value, "ForecastLineWidth");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Forecast border width", Default = 0.0d, IsStyle = true)]
		public double ForecastBorderWidth {
			get {
				return this.m_forecastBorderWidth;
			}
			set {
				base.UpdateProperty(ref this.m_forecastBorderWidth, value, "ForecastBorderWidth");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Forecast line style", Default = ZallaRen.AnalyticsProperties.Analyses.LineDashStyle.Solid, IsStyle = true)]
		public ZallaRen.AnalyticsProperties.Analyses.LineDashStyle ForecastLineDashStyle {
			get {
				return this.m_forecastLineDashStyle;
			}
			set {
				base.UpdateProperty(ref this.m_forecastLineDashStyle, value, "ForecastLineDashStyle");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast marker style", Default = ZallaRen.Common.Enums.MarkerStyle.Square, IsStyle = true)]
		public ZallaRen.Common.Enums.MarkerStyle ForecastMarkerStyle {
			get {
				return this.m_forecastMarkerStyle;
			}
			set {
				base.UpdateProperty(ref this.m_forecastMarkerStyle, value, "ForecastMarkerStyle");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast marker color", Default = "DarkRed", IsStyle = true)]
		public System.Windows.Media.Color ForecastMarkerColor {
			get {
				return this.m_forecastMarkerColor;
			}
			set {
				base.UpdateProperty(ref this.m_forecastMarkerColor, value, "ForecastMarkerColor");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast marker size", Default = 8.0d, IsStyle = true)]
		public double ForecastMarkerSize {
			get {
				return this.m_forecastMarkerSize;
			}
			set {
				base.UpdateProperty(ref this.m_forecastMarkerSize, value, "ForecastMarkerSize");
			}
		}

		/// <summary>
		/// UseCustomHeight gates Height as a pair. Inside this class the flag is only stored,
		/// loaded and copied.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom height", Default = false, IsPinning = true)]
		public bool UseCustomHeight {
			get {
				return this.m_useCustomHeight;
			}
			set {
				base.UpdateProperty(ref this.m_useCustomHeight, value, "UseCustomHeight");
			}
		}

		/// <summary>
		/// The attribute Default of 10 matches the load fallback, not the 0 the field starts with.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph height", Default = 10.0d)]
		public double Height {
			get {
				return this.m_height;
			}
			set {
				base.UpdateProperty(ref this.m_height, value, "Height");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom bubble size", Default = false, IsPinning = true)]
		public bool UseCustomBubbleSize {
			get {
				return this.m_useCustomBubbleSize;
			}
			set {
				base.UpdateProperty(ref this.m_useCustomBubbleSize, value, "UseCustomBubbleSize");
			}
		}

		/// <summary>
		/// Loaded with a fallback of 50, which matches the field initialiser.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Bubble size", Default = 50.0d)]
		public double BubbleSize {
			get {
				return this.m_bubbleSize;
			}
			set {
				base.UpdateProperty(ref this.m_bubbleSize, value, "BubbleSize");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom overhang", Default = false, IsPinning = true)]
		public bool UseCustomOverhang {
			get {
				return this.m_useCustomOverhang;
			}
			set {
				base.UpdateProperty(ref this.m_useCustomOverhang, value, "UseCustomOverhang");
			}
		}

		/// <summary>
		/// Overhang falls back to 0 on load.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph overhang", Default = 0.0d)]
		public double Overhang {
			get {
				return this.m_overhang;
			}
			set {
				base.UpdateProperty(ref this.m_overhang, value, "Overhang");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom relative value", Default = false, IsPinning = true)]
		public bool UseCustomRelativeValue {
			get {
				return this.m_useCustomRelativeValue;
			}
			set {
				base.UpdateProperty(ref this.m_useCustomRelativeValue, value, "UseCustomRelativeValue");
			}
		}

		/// <summary>
		/// NaN is the attribute Default and the load fallback.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph relative value", Default = double.NaN)]
		public double RelativeValue {
			get {
				return this.m_relativeValue;
			}
			set {
				// IsEqualValue decides whether the new value counts as a change, instead of the
				// default comparison. With a NaN default this matters, since the == operator never
				// reports NaN equal to itself.
				base.UpdateProperty(ref this.m_relativeValue, value, (a, b) => ZallaRen.Common.Extensions.DoubleExtension.IsEqualValue(a, b), "RelativeValue");
			}
		}

		/// <summary>
		/// The flag and IncludeNegativeValues are loaded and copied independently. Neither one
		/// changes the other inside this class.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom show negative bubbles value", Default = false, IsPinning = true)]
		public bool UseCustomIncludeNegativeValues {
			get {
				return this.m_useCustomIncludeNegativeValues;
			}
			set {
				base.UpdateProperty(ref this.m_useCustomIncludeNegativeValues, value, "UseCustomIncludeNegativeValues");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph show negative bubbles", Default = double.NaN)]
		public bool IncludeNegativeValues {
			get {
				return this.m_includeNegativeValues;
			}
			set {
				base.UpdateProperty(ref this.m_includeNegativeValues, value, "IncludeNegativeValues");
			}
		}

		/// <summary>
		/// Source properties use SetProperty rather than UpdateProperty. VariableTargets names the
		/// property that ApplyVariablesGenerated overwrites when this string resolves to a
		/// variable.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "LegendMode" })]
		public string LegendModeSource {
			get {
				return this.m_legendModeSource;
			}
			set {
				// LegendModeSource is loaded with a null fallback and no IPropertyDefault lookup.
				base.SetProperty(ref this.m_legendModeSource, value, "LegendModeSource");
			}
		}

		/// <summary>
		/// Targets InputChannelId. A resolved variable is converted to string if needed.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "InputChannelId" })]
		public string InputChannelIdSource {
			get {
				return this.m_inputChannelIdSource;
			}
			set {
				base.SetProperty(ref this.m_inputChannelIdSource, value, "InputChannelIdSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "CustomLegendText" })]
		public string CustomLegendTextSource {
			get {
				return this.m_customLegendTextSource;
			}
			set {
				base.SetProperty(ref this.m_customLegendTextSource, value, "CustomLegendTextSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "GraphStyleSource" })]
		public string GraphStyleSourceSource {
			get {
				return this.m_graphStyleSourceSource;
			}
			set {
				base.SetProperty(ref this.m_graphStyleSourceSource, value, "GraphStyleSourceSource");
			}
		}

		/// <summary>
		/// Targets Height. The variable value is converted to double before it is stored.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "Height" })]
		public string HeightSource {
			get {
				return this.m_heightSource;
			}
			set {
				base.SetProperty(ref this.m_heightSource, value, "HeightSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "BubbleSize" })]
		public string BubbleSizeSource {
			get {
				return this.m_bubbleSizeSource;
			}
			set {
				base.SetProperty(ref this.m_bubbleSizeSource, value, "BubbleSizeSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "Overhang" })]
		public string OverhangSource {
			get {
				return this.m_overhangSource;
			}
			set {
				base.SetProperty(ref this.m_overhangSource, value, "OverhangSource");
			}
		}

		/// <summary>
		/// Targets RelativeValue, again converted to double.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "RelativeValue" })]
		public string RelativeValueSource {
			get {
				return this.m_relativeValueSource;
			}
			set {
				base.SetProperty(ref this.m_relativeValueSource, value, "RelativeValueSource");
			}
		}

		/// <summary>
		/// Targets IncludeNegativeValues, converted to bool.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "IncludeNegativeValues" })]
		public string IncludeNegativeValuesSource {
			get {
				return this.m_includeNegativeValuesSource;
			}
			set {
				base.SetProperty(ref this.m_includeNegativeValuesSource, value, "IncludeNegativeValuesSource");
			}
		}

		/// <summary>
		/// Resolving this source writes the whole gradient record and also a derived value for
		/// Color.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "GradientColor" })]
		public string GradientColorSource {
			get {
				return this.m_gradientColorSource;
			}
			set {
				base.SetProperty(ref this.m_gradientColorSource, value, "GradientColorSource");
			}
		}

		/// <summary>
		/// Resolves only the nested GradientColorTwo record, with no legacy Color step.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "GradientColorTwo" })]
		public string GradientColorTwoSource {
			get {
				return this.m_gradientColorTwoSource;
			}
			set {
				base.SetProperty(ref this.m_gradientColorTwoSource, value, "GradientColorTwoSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "BorderColor" })]
		public string BorderColorSource {
			get {
				return this.m_borderColorSource;
			}
			set {
				base.SetProperty(ref this.m_borderColorSource, value, "BorderColorSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "LineWidth" })]
		public string LineWidthSource {
			get {
				return this.m_lineWidthSource;
			}
			set {
				base.SetProperty(ref this.m_lineWidthSource, value, "LineWidthSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "BorderWidth" })]
		public string BorderWidthSource {
			get {
				return this.m_borderWidthSource;
			}
			set {
				base.SetProperty(ref this.m_borderWidthSource, value, "BorderWidthSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "LineDashStyle" })]
		public string LineDashStyleSource {
			get {
				return this.m_lineDashStyleSource;
			}
			set {
				base.SetProperty(ref this.m_lineDashStyleSource, value, "LineDashStyleSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerStyle" })]
		public string MarkerStyleSource {
			get {
				return this.m_markerStyleSource;
			}
			set {
				base.SetProperty(ref this.m_markerStyleSource, value, "MarkerStyleSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerColor" })]
		public string MarkerColorSource {
			get {
				return this.m_markerColorSource;
			}
			set {
				base.SetProperty(ref this.m_markerColorSource, value, "MarkerColorSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerSize" })]
		public string MarkerSizeSource {
			get {
				return this.m_markerSizeSource;
			}
			set {
				base.SetProperty(ref this.m_markerSizeSource, value, "MarkerSizeSource");
			}
		}

		/// <summary>
		/// Resolving this source also writes ForecastColor, derived from the gradient's StartColor.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastGradientColor" })]
		public string ForecastGradientColorSource {
			get {
				return this.m_forecastGradientColorSource;
			}
			set {
				base.SetProperty(ref this.m_forecastGradientColorSource, value, "ForecastGradientColorSource");
			}
		}

		/// <summary>
		/// Only the nested ForecastGradientColorTwo record is written when this resolves.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastGradientColorTwo" })]
		public string ForecastGradientColorTwoSource {
			get {
				return this.m_forecastGradientColorTwoSource;
			}
			set {
				base.SetProperty(ref this.m_forecastGradientColorTwoSource, value, "ForecastGradientColorTwoSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastBorderColor" })]
		public string ForecastBorderColorSource {
			get {
				return this.m_forecastBorderColorSource;
			}
			set {
				base.SetProperty(ref this.m_forecastBorderColorSource, value, "ForecastBorderColorSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastLineWidth" })]
		public string ForecastLineWidthSource {
			get {
				return this.m_forecastLineWidthSource;
			}
			set {
				base.SetProperty(ref this.m_forecastLineWidthSource, value, "ForecastLineWidthSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastBorderWidth" })]
		public string ForecastBorderWidthSource {
			get {
				return this.m_forecastBorderWidthSource;
			}
			set {
				base.SetProperty(ref this.m_forecastBorderWidthSource, value, "ForecastBorderWidthSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastLineDashStyle" })]
		public string ForecastLineDashStyleSource {
			get {
				return this.m_forecastLineDashStyleSource;
			}
			set {
				base.SetProperty(ref this.m_forecastLineDashStyleSource, value, "ForecastLineDashStyleSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerStyle" })]
		public string ForecastMarkerStyleSource {
			get {
				return this.m_forecastMarkerStyleSource;
			}
			set {
				base.SetProperty(ref this.m_forecastMarkerStyleSource, value, "ForecastMarkerStyleSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerColor" })]
		public string ForecastMarkerColorSource {
			get {
				return this.m_forecastMarkerColorSource;
			}
			set {
				base.SetProperty(ref this.m_forecastMarkerColorSource, value, "ForecastMarkerColorSource");
			}
		}

		[ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerSize" })]
		public string ForecastMarkerSizeSource {
			get {
				return this.m_forecastMarkerSizeSource;
			}
			set {
				base.SetProperty(ref this.m_forecastMarkerSizeSource, value, "ForecastMarkerSizeSource");
			}
		}

		/// <summary>
		/// Runs once before the first use of the type and registers the variable resolver for
		/// GraphProperties with ManuscriptUtilities.
		/// </summary>
		static GraphProperties() {
			// Registration is keyed by the generic type argument, so a subclass registers its own
			// resolver if it needs one.
			ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<GraphProperties>(ApplyVariablesGenerated);
		}
		
		/// <summary>
		/// Copies this instance's values into target. The optional filter receives this object and
		/// a property name and returns whether to copy that property; a null filter copies
		/// everything. Nested records get fresh instances, except Glyphs, which is copied into the
		/// target's existing object.
		/// </summary>
		public override void ApplyTo(ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, System.Func<object, string, bool> filter = null) {
			// A null target throws before anything is copied, including base-class values.
			if ((target == null)) {
				throw new System.ArgumentNullException("target");
			}
			// Base-class properties are copied first and go through the same filter.
			base.ApplyTo(target, recordFactory, filter);
			// A target that is some other OrderedChannelPropertiesBase receives only the
			// base-class values, and the method returns here.
			GraphProperties typedTarget = (target as GraphProperties);
			if ((typedTarget == null)) {
				return;
			}
			// Every block has the same guard. For example, a filter that returns true only for
			// "Color" copies Color alone and leaves all other target values as they were.
			if (((filter == null) || filter(this, "Series"))) {
				typedTarget.Series = this.Series;
			}
			if (((filter == null) || filter(this, "HasInputError"))) {
				// The assignments go through the target's setters. Changing HasInputError or
				// ErrorText therefore also raises the target's *WithSuffix notifications.
				typedTarget.HasInputError = this.HasInputError;
			}
			if (((filter == null) || filter(this, "HasForecast"))) {
				typedTarget.HasForecast = this.HasForecast;
			}
			if (((filter == null) || filter(this, "ErrorText"))) {
				typedTarget.ErrorText = this.ErrorText;
			}
			if (((filter == null) || filter(this, "LegendMode"))) {
				typedTarget.LegendMode = this.LegendMode;
			}
			if (((filter == null) || filter(this, "LegendText"))) {
				typedTarget.LegendText = this.LegendText;
			}
			if (((filter == null) || filter(this, "ToolTipText"))) {
				typedTarget.ToolTipText = this.ToolTipText;
			}
			if (((filter == null) || filter(this, "FullDescription"))) {
				typedTarget.FullDescription = this.FullDescription;
			}
			if (((filter == null) || filter(this, "LegendSuffix"))) {
				typedTarget.LegendSuffix = this.LegendSuffix;
			}
			if (((filter == null) || filter(this, "InputChannelId"))) {
				typedTarget.InputChannelId = this.InputChannelId;
			}
			if (((filter == null) || filter(this, "CustomLegendText"))) {
				typedTarget.CustomLegendText = this.CustomLegendText;
			}
			if (((filter == null) || filter(this, "ExpressionContext"))) {
				typedTarget.ExpressionContext = this.ExpressionContext;
			}
			if (((filter == null) || filter(this, "GraphStyleSource"))) {
				typedTarget.GraphStyleSource = GraphStyleSource;
			}
			// Glyphs has no public setter, so its values are copied into the target's existing
			// instance. A null Glyphs on either side throws ArgumentException instead of being
			// skipped.
			if (filter == null || filter(this, nameof(Glyphs))) {
				var source = this.Glyphs ?? throw new System.ArgumentException($"Nested property '{nameof(Glyphs)}' in source must not be null.");

				var destination = typedTarget.Glyphs ?? throw new System.ArgumentException($"Nested target property '{nameof(Glyphs)}' must not be null because it does not have a setter.");
				// The same filter is passed down, so nested property names are filtered too.
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}
			if (((filter == null) || filter(this, "ActualGradientColor"))) {
				typedTarget.ActualGradientColor = ActualGradientColor;
			}
			if (((filter == null) || filter(this, "ActualGradientColorTwo"))) {
				typedTarget.ActualGradientColorTwo = ActualGradientColorTwo;
			}
			if (((filter == null) || filter(this, "ActualForecastGradientColor"))) {
				typedTarget.ActualForecastGradientColor = ActualForecastGradientColor;
			}
			if (((filter == null) || filter(this, "ActualForecastGradientColorTwo"))) {
				typedTarget.ActualForecastGradientColorTwo = ActualForecastGradientColorTwo;
			}
			if (((filter == null) || filter(this, "ActualColor"))) {
				typedTarget.ActualColor = ActualColor;
			}
			if (((filter == null) || filter(this, "ActualBorderColor"))) {
				typedTarget.ActualBorderColor = ActualBorderColor;
			}
			if (((filter == null) || filter(this, "ActualLineWidth"))) {
				typedTarget.ActualLineWidth = ActualLineWidth;
			}
			if (((filter == null) || filter(this, "ActualBorderWidth"))) {
				typedTarget.ActualBorderWidth = ActualBorderWidth;
			}
			if (((filter == null) || filter(this, "ActualLineDashStyle"))) {
				typedTarget.ActualLineDashStyle = ActualLineDashStyle;
			}
			if (((filter == null) || filter(this, "ActualMarkerStyle"))) {
				typedTarget.ActualMarkerStyle = ActualMarkerStyle;
			}
			if (((filter == null) || filter(this, "ActualMarkerColor"))) {
				typedTarget.ActualMarkerColor = ActualMarkerColor;
			}
			if (((filter == null) || filter(this, "ActualMarkerSize"))) {
				typedTarget.ActualMarkerSize = ActualMarkerSize;
			}
			if (((filter == null) || filter(this, "ActualForecastColor"))) {
				typedTarget.ActualForecastColor = ActualForecastColor;
			}
			if (((filter == null) || filter(this, "ActualForecastBorderColor"))) {
				typedTarget.ActualForecastBorderColor = ActualForecastBorderColor;
			}
			if (((filter == null) || filter(this, "ActualForecastLineWidth"))) {
				typedTarget.ActualForecastLineWidth = ActualForecastLineWidth;
			}
			if (((filter == null) || filter(this, "ActualForecastBorderWidth"))) {
				typedTarget.ActualForecastBorderWidth = ActualForecastBorderWidth;
			}
			if (((filter == null) || filter(this, "ActualForecastLineDashStyle"))) {
				typedTarget.ActualForecastLineDashStyle = ActualForecastLineDashStyle;
			}
			if (((filter == null) || filter(this, "ActualForecastMarkerStyle"))) {
				typedTarget.ActualForecastMarkerStyle = ActualForecastMarkerStyle;
			}
			if (((filter == null) || filter(this, "ActualForecastMarkerColor"))) {
				typedTarget.ActualForecastMarkerColor = ActualForecastMarkerColor;
			}
			if (((filter == null) || filter(this, "ActualForecastMarkerSize"))) {
				typedTarget.ActualForecastMarkerSize = ActualForecastMarkerSize;
			}
			// Color is copied before GradientColor. The mirror between them is not re-applied
			// here, so each keeps exactly the source's value.
			if (((filter == null) || filter(this, "Color"))) {
				typedTarget.Color = Color;
			}
			// The nested gradient is rebuilt rather than shared. recordFactory may supply an
			// instance for this name; if it returns null, a parameterless instance is created, and
			// ApplyProperties2 then copies the source's values into it.
			if (filter == null || filter(this, nameof(GradientColor))) {
				var source = this.GradientColor ?? throw new System.ArgumentException($"Nested property '{nameof(GradientColor)}' in source must not be null.");
				// recordFactory receives the source record as context along with the type and the
				// property name.
				var destination = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), nameof(GradientColor), source) ?? System.Activator.CreateInstance<ZallaRen.AnalyticsProperties.Analyses.GradientColor>();
				if ((destination == null)) {
					throw new System.InvalidOperationException($"Could not create nested value for GradientColor");
				}
				// The values are copied into destination before it is assigned, so the target's
				// setter sees a complete record.
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
				typedTarget.GradientColor = destination;
			}
			// Same rebuild steps for GradientColorTwo. A null source gradient throws
			// ArgumentException.
			if (filter == null || filter(this, nameof(GradientColorTwo))) {
				var source = this.GradientColorTwo ?? throw new System.ArgumentException($"Nested property '{nameof(GradientColorTwo)}' in source must not be null.");
				var destination = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), nameof(GradientColorTwo), source) ?? System.Activator.CreateInstance<ZallaRen.AnalyticsProperties.Analyses.GradientColor>();
				if ((destination == null)) {
					throw new System.InvalidOperationException($"Could not create nested value for GradientColorTwo");
				}
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
				typedTarget.GradientColorTwo = destination;
			}
			if (((filter == null) || filter(this, "BorderColor"))) {
				typedTarget.BorderColor = BorderColor;
			}
			if (((filter == null) || filter(this, "LineWidth"))) {
				typedTarget.LineWidth = LineWidth;
			}
			if (((filter == null) || filter(this, "BorderWidth"))) {
				typedTarget.BorderWidth = BorderWidth;
			}
			if (((filter == null) || filter(this, "LineDashStyle"))) {
				typedTarget.LineDashStyle = LineDashStyle;
			}
			if (((filter == null) || filter(this, "MarkerStyle"))) {
				typedTarget.MarkerStyle = MarkerStyle;
			}
			if (((filter == null) || filter(this, "MarkerColor"))) {
				typedTarget.MarkerColor = MarkerColor;
			}
			if (((filter == null) || filter(this, "MarkerSize"))) {
				typedTarget.MarkerSize = MarkerSize;
			}
			if (((filter == null) || filter(this, "ForecastColor"))) {
				typedTarget.ForecastColor = ForecastColor;
			}
			// Same rebuild steps for the forecast gradient.
			if (filter == null || filter(this, nameof(ForecastGradientColor))) {
				var source = this.ForecastGradientColor ?? throw new System.ArgumentException($"Nested property '{nameof(ForecastGradientColor)}' in source must not be null.");
				var destination = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), nameof(ForecastGradientColor), source) ?? System.Activator.CreateInstance<ZallaRen.AnalyticsProperties.Analyses.GradientColor>();
				if ((destination == null)) {
					throw new System.InvalidOperationException($"Could not create nested value for ForecastGradientColor");
				}
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
				typedTarget.ForecastGradientColor = destination;
			}
			// Same rebuild steps for the second forecast gradient.
			if (filter == null || filter(this, nameof(ForecastGradientColorTwo))) {
				var source = this.ForecastGradientColorTwo ?? throw new System.ArgumentException($"Nested property '{nameof(ForecastGradientColorTwo)}' in source must not be null.");
				var destination = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), nameof(ForecastGradientColorTwo), source) ?? System.Activator.CreateInstance<ZallaRen.AnalyticsProperties.Analyses.GradientColor>();
				if ((destination == null)) {
					throw new System.InvalidOperationException($"Could not create nested value for ForecastGradientColorTwo");
				}
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
				typedTarget.ForecastGradientColorTwo = destination;
			}
			if (((filter == null) || filter(this, "ForecastBorderColor"))) {
				typedTarget.ForecastBorderColor = ForecastBorderColor;
			}
			if (((filter == null) || filter(this, "ForecastLineWidth"))) {
				typedTarget.ForecastLineWidth = ForecastLineWidth;
			}
			if (((filter == null) || filter(this, "ForecastBorderWidth"))) {
				typedTarget.ForecastBorderWidth = ForecastBorderWidth;
			}
			if (((filter == null) || filter(this, "ForecastLineDashStyle"))) {
				typedTarget.ForecastLineDashStyle = ForecastLineDashStyle;
			}
			if (((filter == null) || filter(this, "ForecastMarkerStyle"))) {
				typedTarget.ForecastMarkerStyle = ForecastMarkerStyle;
			}
			if (((filter == null) || filter(this, "ForecastMarkerColor"))) {
				typedTarget.ForecastMarkerColor = ForecastMarkerColor;
			}
			if (((filter == null) || filter(this, "ForecastMarkerSize"))) {
				typedTarget.ForecastMarkerSize = ForecastMarkerSize;
			}
			// Height is copied before UseCustomHeight. The order does not matter here because
			// neither setter reads the other.
			if (((filter == null) || filter(this, "Height"))) {
				typedTarget.Height = Height;
			}
			if (((filter == null) || filter(this, "UseCustomHeight"))) {
				typedTarget.UseCustomHeight = UseCustomHeight;
			}
			if (((filter == null) || filter(this, "UseCustomOverhang"))) {
				typedTarget.UseCustomOverhang = UseCustomOverhang;
			}
			if (((filter == null) || filter(this, "Overhang"))) {
				typedTarget.Overhang = Overhang;
			}
			if (((filter == null) || filter(this, "UseCustomRelativeValue"))) {
				typedTarget.UseCustomRelativeValue = UseCustomRelativeValue;
			}
			if (((filter == null) || filter(this, "RelativeValue"))) {
				// The target's setter applies its NaN-aware comparison, so copying NaN onto NaN
				// raises no change.
				typedTarget.RelativeValue = RelativeValue;
			}
			if (((filter == null) || filter(this, "UseCustomIncludeNegativeValues"))) {
				typedTarget.UseCustomIncludeNegativeValues = UseCustomIncludeNegativeValues;
			}
			if (((filter == null) || filter(this, "IncludeNegativeValues"))) {
				typedTarget.IncludeNegativeValues = IncludeNegativeValues;
			}
			if (((filter == null) || filter(this, "UseCustomBubbleSize"))) {
				typedTarget.UseCustomBubbleSize = UseCustomBubbleSize;
			}
			if (((filter == null) || filter(this, "BubbleSize"))) {
				typedTarget.BubbleSize = BubbleSize;
			}
			// The *Source strings are copied verbatim, with no variable resolution during the
			// copy.
			if (((filter == null) || filter(this, "LegendModeSource"))) {
				typedTarget.LegendModeSource = LegendModeSource;
			}
			if (((filter == null) || filter(this, "InputChannelIdSource"))) {
				typedTarget.InputChannelIdSource = InputChannelIdSource;
			}
			if (((filter == null) || filter(this, "CustomLegendTextSource"))) {
				typedTarget.CustomLegendTextSource = CustomLegendTextSource;
			}
			if (((filter == null) || filter(this, "GraphStyleSourceSource"))) {
				typedTarget.GraphStyleSourceSource = GraphStyleSourceSource;
			}
			if (((filter == null) || filter(this, "HeightSource"))) {
				typedTarget.HeightSource = HeightSource;
			}
			if (((filter == null) || filter(this, "BubbleSizeSource"))) {
				typedTarget.BubbleSizeSource = BubbleSizeSource;
			}
			if (((filter == null) || filter(this, "OverhangSource"))) {
				typedTarget.OverhangSource = OverhangSource;
			}
			if (((filter == null) || filter(this, "RelativeValueSource"))) {
				typedTarget.RelativeValueSource = RelativeValueSource;
			}
			if (((filter == null) || filter(this, "IncludeNegativeValuesSource"))) {
				typedTarget.IncludeNegativeValuesSource = IncludeNegativeValuesSource;
			}
			// The gradient sources are copied like the rest. Only ApplyVariablesGenerated gives
			// them meaning.
			if (((filter == null) || filter(this, "GradientColorSource"))) {
				typedTarget.GradientColorSource = GradientColorSource;
			}
			if (((filter == null) || filter(this, "GradientColorTwoSource"))) {
				typedTarget.GradientColorTwoSource = GradientColorTwoSource;
			}
			if (((filter == null) || filter(this, "BorderColorSource"))) {
				typedTarget.BorderColorSource = BorderColorSource;
			}
			if (((filter == null) || filter(this, "LineWidthSource"))) {
				typedTarget.LineWidthSource = LineWidthSource;
			}
			if (((filter == null) || filter(this, "BorderWidthSource"))) {
				typedTarget.BorderWidthSource = BorderWidthSource;
			}
			if (((filter == null) || filter(this, "LineDashStyleSource"))) {
				typedTarget.LineDashStyleSource = LineDashStyleSource;
			}
			if (((filter == null) || filter(this, "MarkerStyleSource"))) {
				typedTarget.MarkerStyleSource = MarkerStyleSource;
			}
			if (((filter == null) || filter(this, "MarkerColorSource"))) {
				typedTarget.MarkerColorSource = MarkerColorSource;
			}
			if (((filter == null) || filter(this, "MarkerSizeSource"))) {
				typedTarget.MarkerSizeSource = MarkerSizeSource;
			}
			if (((filter == null) || filter(this, "ForecastGradientColorSource"))) {
				typedTarget.ForecastGradientColorSource = ForecastGradientColorSource;
			}
			if (((filter == null) || filter(this, "ForecastGradientColorTwoSource"))) {
				typedTarget.ForecastGradientColorTwoSource = ForecastGradientColorTwoSource;
			}
			if (((filter == null) || filter(this, "ForecastBorderColorSource"))) {
				typedTarget.ForecastBorderColorSource = ForecastBorderColorSource;
			}
			if (((filter == null) || filter(this, "ForecastLineWidthSource"))) {
				typedTarget.ForecastLineWidthSource = ForecastLineWidthSource;
			}
			if (((filter == null) || filter(this, "ForecastBorderWidthSource"))) {
				typedTarget.ForecastBorderWidthSource = ForecastBorderWidthSource;
			}
			if (((filter == null) || filter(this, "ForecastLineDashStyleSource"))) {
				typedTarget.ForecastLineDashStyleSource = ForecastLineDashStyleSource;
			}
			if (((filter == null) || filter(this, "ForecastMarkerStyleSource"))) {
				typedTarget.ForecastMarkerStyleSource = ForecastMarkerStyleSource;
			}
			if (((filter == null) || filter(this, "ForecastMarkerColorSource"))) {
				typedTarget.ForecastMarkerColorSource = ForecastMarkerColorSource;
			}
			if (((filter == null) || filter(this, "ForecastMarkerSizeSource"))) {
				typedTarget.ForecastMarkerSizeSource = ForecastMarkerSizeSource;
			}
		}

		/// <summary>
		/// Resolves variable references inside a property store. It returns nothing and changes
		/// __store in place. For each *Source string that begins with "Variable\\", it looks up the
		/// document variable, converts the value to the target property's type, and stores it under
		/// that target's name. An unknown variable clears the source string instead.
		/// </summary>
		private static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter) {
			// Base-type properties are resolved first through the shared utility.
			ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase), __store, __variables, __converter);
			ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase GlyphsNestedStore;
			// If a nested Glyphs store exists, its variables are resolved against
			// GlyphsProperties. The result is then written back into the parent store, which keeps
			// the resolved nested store under "Glyphs".
			if (__store.TryGetNestedProperty("Glyphs", out GlyphsNestedStore)) {
				GlyphsNestedStore.ApplyVariables(typeof(GlyphsProperties), __variables, __converter);
				__store.StoreProperty("Glyphs", GlyphsNestedStore.ManuscriptPropertyStore);
			}
			// Each block from here to the end of the method follows the same steps, shown for
			// LegendModeSource.
			var LegendModeSourceString = __store.GetProperty<System.String>("LegendModeSource", null);
			// The prefix check is ordinal and case-sensitive. A null source or any other string
			// leaves the store untouched for this property.
			if (((LegendModeSourceString != null) && LegendModeSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				// The whole source string, prefix included, is the dictionary key. For example,
				// "Variable\\Mode" is looked up under exactly that key.
				if (!__variables.TryGetValue(LegendModeSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable LegendModeSourceDocumentVariable)) {
					// When the variable is missing, the stale reference is cleared and the
					// LegendMode already in the store stays as it was.
					__store.StoreProperty("LegendModeSource", null);
				} else {
					// ValueFromField is asked for a TextMode. A null result writes nothing, so the
					// stored LegendMode survives.
					var variableValue = LegendModeSourceDocumentVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextMode), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.AnalyticsProperties.Analyses.Common.TextMode)) {
							// Values not already of the target type go through the converter. Its
							// behaviour on values it cannot convert is left to that
							// implementation.
							variableValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextMode), variableValue);
						}
						// The value is stored under the target name "LegendMode", not under the
						// source name.
						__store.StoreProperty("LegendMode", variableValue);
					}
				}
			}
			// InputChannelId resolves as a string. A non-string value is converted.
			var InputChannelIdSourceString = __store.GetProperty<System.String>("InputChannelIdSource", null);
			if (((InputChannelIdSourceString != null) && InputChannelIdSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(InputChannelIdSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable InputChannelIdSourceDocumentVariable)) {
					__store.StoreProperty("InputChannelIdSource", null);
				} else {
					var variableValue = InputChannelIdSourceDocumentVariable.ValueFromField(typeof(System.String), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.String)) {
							variableValue = __converter.ChangeType(typeof(System.String), variableValue);
						}
						__store.StoreProperty("InputChannelId", variableValue);
					}
				}
			}
			// CustomLegendText resolves the same way as InputChannelId.
			var CustomLegendTextSourceString = __store.GetProperty<System.String>("CustomLegendTextSource", null);
			if (((CustomLegendTextSourceString != null) && CustomLegendTextSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(CustomLegendTextSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable CustomLegendTextSourceDocumentVariable)) {
					__store.StoreProperty("CustomLegendTextSource", null);
				} else {
					var variableValue = CustomLegendTextSourceDocumentVariable.ValueFromField(typeof(System.String), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.String)) {
							variableValue = __converter.ChangeType(typeof(System.String), variableValue);
						}
						__store.StoreProperty("CustomLegendText", variableValue);
					}
				}
			}
			// The resolved value replaces GraphStyleSource in the store.
			var GraphStyleSourceSourceString = __store.GetProperty<System.String>("GraphStyleSourceSource", null);
			if (((GraphStyleSourceSourceString != null) && GraphStyleSourceSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(GraphStyleSourceSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable GraphStyleSourceSourceDocumentVariable)) {
					__store.StoreProperty("GraphStyleSourceSource", null);
				} else {
					var variableValue = GraphStyleSourceSourceDocumentVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource), variableValue);
						}
						__store.StoreProperty("GraphStyleSource", variableValue);
					}
				}
			}
			// Numeric targets such as Height ask ValueFromField for a double.
			var HeightSourceString = __store.GetProperty<System.String>("HeightSource", null);
			if (((HeightSourceString != null) && HeightSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(HeightSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable HeightSourceDocumentVariable)) {
					__store.StoreProperty("HeightSource", null);
				} else {
					var variableValue = HeightSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("Height", variableValue);
					}
				}
			}
			// BubbleSize follows the same double path.
			var BubbleSizeSourceString = __store.GetProperty<System.String>("BubbleSizeSource", null);
			if (((BubbleSizeSourceString != null) && BubbleSizeSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(BubbleSizeSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable BubbleSizeSourceDocumentVariable)) {
					__store.StoreProperty("BubbleSizeSource", null);
				} else {
					var variableValue = BubbleSizeSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("BubbleSize", variableValue);
					}
				}
			}
			// Overhang follows the same double path.
			var OverhangSourceString = __store.GetProperty<System.String>("OverhangSource", null);
			if (((OverhangSourceString != null) && OverhangSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(OverhangSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable OverhangSourceDocumentVariable)) {
					__store.StoreProperty("OverhangSource", null);
				} else {
					var variableValue = OverhangSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("Overhang", variableValue);
					}
				}
			}
			// RelativeValue follows the same double path. Whatever the converter yields, NaN
			// included, is stored as is.
			var RelativeValueSourceString = __store.GetProperty<System.String>("RelativeValueSource", null);
			if (((RelativeValueSourceString != null) && RelativeValueSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(RelativeValueSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable RelativeValueSourceDocumentVariable)) {
					__store.StoreProperty("RelativeValueSource", null);
				} else {
					var variableValue = RelativeValueSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("RelativeValue", variableValue);
					}
				}
			}
			// IncludeNegativeValues resolves as a bool.
			var IncludeNegativeValuesSourceString = __store.GetProperty<System.String>("IncludeNegativeValuesSource", null);
			if (((IncludeNegativeValuesSourceString != null) && IncludeNegativeValuesSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(IncludeNegativeValuesSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable IncludeNegativeValuesSourceDocumentVariable)) {
					__store.StoreProperty("IncludeNegativeValuesSource", null);
				} else {
					var variableValue = IncludeNegativeValuesSourceDocumentVariable.ValueFromField(typeof(System.Boolean), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Boolean)) {
							variableValue = __converter.ChangeType(typeof(System.Boolean), variableValue);
						}
						__store.StoreProperty("IncludeNegativeValues", variableValue);
					}
				}
			}
			// Gradient variables take an extra step: besides the nested record, they derive the
			// legacy Color value from the gradient.
			var GradientColorSourceString = __store.GetProperty<System.String>("GradientColorSource", null);
			if (((GradientColorSourceString != null) && GradientColorSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(GradientColorSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable GradientColorSourceDocumentVariable)) {
					__store.StoreProperty("GradientColorSource", null);
				} else {
					// The variable is read as a whole GradientColor record rather than as a single
					// field.
					var variableValue = GradientColorSourceDocumentVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.AnalyticsProperties.Analyses.GradientColor)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), variableValue);
						}
						// StartColor supplies the value mirrored into Color, as the attribute on
						// GradientColor declares.
						object dummy0 = ((ZallaRen.AnalyticsProperties.Analyses.GradientColor)variableValue).StartColor;
						if ((dummy0 != null)) {
							// "DarkRed" is the attribute default. When StartColor's type differs
							// from string, this name is converted to that type before comparing.
							object legacyRecord = "DarkRed";
							if ((legacyRecord != null)) {
								// A failed TryChangeType leaves the string in place, and the
								// Equals test below then returns false for a typed color.
								if (((dummy0.GetType() != legacyRecord.GetType()) && __converter.TryChangeType(dummy0.GetType(), legacyRecord, out var convertValue))) {
									legacyRecord = convertValue;
								}
								// A StartColor equal to the default is stored as null. This leaves
								// "Color" unset, and the load path then falls back to the default.
								if (dummy0.Equals(legacyRecord)) {
									dummy0 = null;
								}
							}
						}
						// Color is always written in this branch, either the derived value or
						// null.
						__store.StoreProperty("Color", dummy0);
						// Nested property: GradientColor
						var nestedRecordStore = __store.GetOrCreateNestedProperty("GradientColor");
						// The record's fields are written into the nested store, which is then
						// stored back under "GradientColor".
						nestedRecordStore.StoreRecord(variableValue, __converter, null);
						// The nested store is written back into the parent, which keeps the
						// resolved values under "GradientColor".
						__store.StoreProperty("GradientColor", nestedRecordStore.ManuscriptPropertyStore);
					}
				}
			}
			// The second gradient stores only its nested record, with no mirrored legacy value.
			var GradientColorTwoSourceString = __store.GetProperty<System.String>("GradientColorTwoSource", null);
			if (((GradientColorTwoSourceString != null) && GradientColorTwoSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(GradientColorTwoSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable GradientColorTwoSourceDocumentVariable)) {
					__store.StoreProperty("GradientColorTwoSource", null);
				} else {
					var variableValue = GradientColorTwoSourceDocumentVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.AnalyticsProperties.Analyses.GradientColor)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), variableValue);
						}
						// Nested property: GradientColorTwo
						var nestedRecordStore = __store.GetOrCreateNestedProperty("GradientColorTwo");
						nestedRecordStore.StoreRecord(variableValue, __converter, null);
						__store.StoreProperty("GradientColorTwo", nestedRecordStore.ManuscriptPropertyStore);
					}
				}
			}
			// Colors resolve through ValueFromField for System.Windows.Media.Color, and other
			// values go through the converter.
			var BorderColorSourceString = __store.GetProperty<System.String>("BorderColorSource", null);
			if (((BorderColorSourceString != null) && BorderColorSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(BorderColorSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable BorderColorSourceDocumentVariable)) {
					__store.StoreProperty("BorderColorSource", null);
				} else {
					var variableValue = BorderColorSourceDocumentVariable.ValueFromField(typeof(System.Windows.Media.Color), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Windows.Media.Color)) {
							variableValue = __converter.ChangeType(typeof(System.Windows.Media.Color), variableValue);
						}
						__store.StoreProperty("BorderColor", variableValue);
					}
				}
			}
			// The line, border and marker blocks below differ only in name and target type.
			var LineWidthSourceString = __store.GetProperty<System.String>("LineWidthSource", null);
			if (((LineWidthSourceString != null) && LineWidthSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(LineWidthSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable LineWidthSourceDocumentVariable)) {
					__store.StoreProperty("LineWidthSource", null);
				} else {
					var variableValue = LineWidthSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("LineWidth", variableValue);
					}
				}
			}
			var BorderWidthSourceString = __store.GetProperty<System.String>("BorderWidthSource", null);
			if (((BorderWidthSourceString != null) && BorderWidthSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(BorderWidthSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable BorderWidthSourceDocumentVariable)) {
					__store.StoreProperty("BorderWidthSource", null);
				} else {
					var variableValue = BorderWidthSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("BorderWidth", variableValue);
					}
				}
			}
			var LineDashStyleSourceString = __store.GetProperty<System.String>("LineDashStyleSource", null);
			if (((LineDashStyleSourceString != null) && LineDashStyleSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(LineDashStyleSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable LineDashStyleSourceDocumentVariable)) {
					__store.StoreProperty("LineDashStyleSource", null);
				} else {
					var variableValue = LineDashStyleSourceDocumentVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), variableValue);
						}
						__store.StoreProperty("LineDashStyle", variableValue);
					}
				}
			}
			// MarkerStyle resolves to ZallaRen.Common.Enums.MarkerStyle.
			var MarkerStyleSourceString = __store.GetProperty<System.String>("MarkerStyleSource", null);
			if (((MarkerStyleSourceString != null) && MarkerStyleSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(MarkerStyleSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable MarkerStyleSourceDocumentVariable)) {
					__store.StoreProperty("MarkerStyleSource", null);
				} else {
					var variableValue = MarkerStyleSourceDocumentVariable.ValueFromField(typeof(ZallaRen.Common.Enums.MarkerStyle), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.Common.Enums.MarkerStyle)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.Common.Enums.MarkerStyle), variableValue);
						}
						__store.StoreProperty("MarkerStyle", variableValue);
					}
				}
			}
			var MarkerColorSourceString = __store.GetProperty<System.String>("MarkerColorSource", null);
			if (((MarkerColorSourceString != null) && MarkerColorSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(MarkerColorSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable MarkerColorSourceDocumentVariable)) {
					__store.StoreProperty("MarkerColorSource", null);
				} else {
					var variableValue = MarkerColorSourceDocumentVariable.ValueFromField(typeof(System.Windows.Media.Color), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Windows.Media.Color)) {
							variableValue = __converter.ChangeType(typeof(System.Windows.Media.Color), variableValue);
						}
						__store.StoreProperty("MarkerColor", variableValue);
					}
				}
			}
			var MarkerSizeSourceString = __store.GetProperty<System.String>("MarkerSizeSource", null);
			if (((MarkerSizeSourceString != null) && MarkerSizeSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(MarkerSizeSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable MarkerSizeSourceDocumentVariable)) {
					__store.StoreProperty("MarkerSizeSource", null);
				} else {
					var variableValue = MarkerSizeSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("MarkerSize", variableValue);
					}
				}
			}
			// Forecast counterpart of the GradientColorSource block. Its StartColor is mirrored
			// into "ForecastColor".
			var ForecastGradientColorSourceString = __store.GetProperty<System.String>("ForecastGradientColorSource", null);
			if (((ForecastGradientColorSourceString != null) && ForecastGradientColorSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastGradientColorSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastGradientColorSourceDocumentVariable)) {
					__store.StoreProperty("ForecastGradientColorSource", null);
				} else {
					var variableValue = ForecastGradientColorSourceDocumentVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.AnalyticsProperties.Analyses.GradientColor)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), variableValue);
						}
						// The same default comparison against "DarkRed" decides whether
						// ForecastColor is stored as null.
						object dummy0 = ((ZallaRen.AnalyticsProperties.Analyses.GradientColor)variableValue).StartColor;
						if ((dummy0 != null)) {
							object legacyRecord = "DarkRed";
							if ((legacyRecord != null)) {
								if (((dummy0.GetType() != legacyRecord.GetType()) && __converter.TryChangeType(dummy0.GetType(), legacyRecord, out var convertValue))) {
									legacyRecord = convertValue;
								}
								if (dummy0.Equals(legacyRecord)) {
									dummy0 = null;
								}
							}
						}
						// ForecastColor is written even when it is null, which clears any earlier
						// stored value.
						__store.StoreProperty("ForecastColor", dummy0);
						// Nested property: ForecastGradientColor
						var nestedRecordStore = __store.GetOrCreateNestedProperty("ForecastGradientColor");
						nestedRecordStore.StoreRecord(variableValue, __converter, null);
						__store.StoreProperty("ForecastGradientColor", nestedRecordStore.ManuscriptPropertyStore);
					}
				}
			}
			// The second forecast gradient has no legacy mirror.
			var ForecastGradientColorTwoSourceString = __store.GetProperty<System.String>("ForecastGradientColorTwoSource", null);
			if (((ForecastGradientColorTwoSourceString != null) && ForecastGradientColorTwoSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastGradientColorTwoSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastGradientColorTwoSourceDocumentVariable)) {
					__store.StoreProperty("ForecastGradientColorTwoSource", null);
				} else {
					var variableValue = ForecastGradientColorTwoSourceDocumentVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.AnalyticsProperties.Analyses.GradientColor)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), variableValue);
						}
						// Nested property: ForecastGradientColorTwo
						var nestedRecordStore = __store.GetOrCreateNestedProperty("ForecastGradientColorTwo");
						nestedRecordStore.StoreRecord(variableValue, __converter, null);
						__store.StoreProperty("ForecastGradientColorTwo", nestedRecordStore.ManuscriptPropertyStore);
					}
				}
			}
			// The forecast style blocks repeat the non-forecast ones against the Forecast*
			// targets.
			var ForecastBorderColorSourceString = __store.GetProperty<System.String>("ForecastBorderColorSource", null);
			if (((ForecastBorderColorSourceString != null) && ForecastBorderColorSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastBorderColorSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastBorderColorSourceDocumentVariable)) {
					__store.StoreProperty("ForecastBorderColorSource", null);
				} else {
					var variableValue = ForecastBorderColorSourceDocumentVariable.ValueFromField(typeof(System.Windows.Media.Color), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Windows.Media.Color)) {
							variableValue = __converter.ChangeType(typeof(System.Windows.Media.Color), variableValue);
						}
						__store.StoreProperty("ForecastBorderColor", variableValue);
					}
				}
			}
			var ForecastLineWidthSourceString = __store.GetProperty<System.String>("ForecastLineWidthSource", null);
			if (((ForecastLineWidthSourceString != null) && ForecastLineWidthSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastLineWidthSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastLineWidthSourceDocumentVariable)) {
					__store.StoreProperty("ForecastLineWidthSource", null);
				} else {
					var variableValue = ForecastLineWidthSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("ForecastLineWidth", variableValue);
					}
				}
			}
			var ForecastBorderWidthSourceString = __store.GetProperty<System.String>("ForecastBorderWidthSource", null);
			if (((ForecastBorderWidthSourceString != null) && ForecastBorderWidthSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastBorderWidthSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastBorderWidthSourceDocumentVariable)) {
					__store.StoreProperty("ForecastBorderWidthSource", null);
				} else {
					var variableValue = ForecastBorderWidthSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("ForecastBorderWidth", variableValue);
					}
				}
			}
			var ForecastLineDashStyleSourceString = __store.GetProperty<System.String>("ForecastLineDashStyleSource", null);
			if (((ForecastLineDashStyleSourceString != null) && ForecastLineDashStyleSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastLineDashStyleSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastLineDashStyleSourceDocumentVariable)) {
					__store.StoreProperty("ForecastLineDashStyleSource", null);
				} else {
					var variableValue = ForecastLineDashStyleSourceDocumentVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), variableValue);
						}
						__store.StoreProperty("ForecastLineDashStyle", variableValue);
					}
				}
			}
			var ForecastMarkerStyleSourceString = __store.GetProperty<System.String>("ForecastMarkerStyleSource", null);
			if (((ForecastMarkerStyleSourceString != null) && ForecastMarkerStyleSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastMarkerStyleSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastMarkerStyleSourceDocumentVariable)) {
					__store.StoreProperty("ForecastMarkerStyleSource", null);
				} else {
					var variableValue = ForecastMarkerStyleSourceDocumentVariable.ValueFromField(typeof(ZallaRen.Common.Enums.MarkerStyle), null);
					if ((variableValue != null)) {
						if ((variableValue is not ZallaRen.Common.Enums.MarkerStyle)) {
							variableValue = __converter.ChangeType(typeof(ZallaRen.Common.Enums.MarkerStyle), variableValue);
						}
						__store.StoreProperty("ForecastMarkerStyle", variableValue);
					}
				}
			}
			var ForecastMarkerColorSourceString = __store.GetProperty<System.String>("ForecastMarkerColorSource", null);
			if (((ForecastMarkerColorSourceString != null) && ForecastMarkerColorSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastMarkerColorSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastMarkerColorSourceDocumentVariable)) {
					__store.StoreProperty("ForecastMarkerColorSource", null);
				} else {
					var variableValue = ForecastMarkerColorSourceDocumentVariable.ValueFromField(typeof(System.Windows.Media.Color), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Windows.Media.Color)) {
							variableValue = __converter.ChangeType(typeof(System.Windows.Media.Color), variableValue);
						}
						__store.StoreProperty("ForecastMarkerColor", variableValue);
					}
				}
			}
			// Last source resolved. Properties without a *Source, such as Color, UseCustom* and
			// the presentation values, are never touched by this method.
			var ForecastMarkerSizeSourceString = __store.GetProperty<System.String>("ForecastMarkerSizeSource", null);
			if (((ForecastMarkerSizeSourceString != null) && ForecastMarkerSizeSourceString.StartsWith("Variable\\", System.StringComparison.Ordinal))) {
				if (!__variables.TryGetValue(ForecastMarkerSizeSourceString, out ZallaRen.AnalyticsProperties.Analyses.DocumentVariable ForecastMarkerSizeSourceDocumentVariable)) {
					__store.StoreProperty("ForecastMarkerSizeSource", null);
				} else {
					var variableValue = ForecastMarkerSizeSourceDocumentVariable.ValueFromField(typeof(System.Double), null);
					if ((variableValue != null)) {
						if ((variableValue is not System.Double)) {
							variableValue = __converter.ChangeType(typeof(System.Double), variableValue);
						}
						__store.StoreProperty("ForecastMarkerSize", variableValue);
					}
				}
			}
		}
		
		/// <summary>
		/// Fills this object from __store. For each property it picks, in order: a stored value,
		/// used as is or converted; else a default from IPropertyDefault when this object
		/// implements it and has one for that name; else a fixed constant. Nested records are built
		/// afterwards, then the *Source strings are read, and DoneSettingPropertiesFromSet is
		/// signalled last.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory) {
			// The base class loads first, so this class's values are set after the base-class
			// ones.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			object rawPropertyValue;
			// GetPropertyObject returns null for an absent key. An absent key and an explicitly
			// stored null both take the default path.
			rawPropertyValue = __store.GetPropertyObject("LegendMode");
			if ((rawPropertyValue != null)) {
				// A value already of the right type is used as is. Anything else, for example a
				// string name, goes through the converter.
				if ((rawPropertyValue is ZallaRen.AnalyticsProperties.Analyses.Common.TextMode valueLegendMode)) {
					this.LegendMode = valueLegendMode;
				} else {
					this.LegendMode = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsLegendMode && (defaultPropertyMethodsLegendMode.HasDefaultValue("LegendMode"))) {
				// The default path tests whether this object itself implements IPropertyDefault
				// and has a default for "LegendMode".
				var rawDefaultValueLegendMode = defaultPropertyMethodsLegendMode.GetDefaultValue("LegendMode");
				if ((rawDefaultValueLegendMode is ZallaRen.AnalyticsProperties.Analyses.Common.TextMode defaultValueLegendMode)) {
					this.LegendMode = defaultValueLegendMode;
				} else if ((rawDefaultValueLegendMode != null)) {
					// A null default from IPropertyDefault leaves LegendMode unchanged for enum,
					// number and bool properties.
					this.LegendMode = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(rawDefaultValueLegendMode);
				}
			} else {
				// Used only when the object has no IPropertyDefault default for the name. It
				// matches the attribute's Default.
				this.LegendMode = ZallaRen.AnalyticsProperties.Analyses.Common.TextMode.Default;
			}
			// String properties differ in one case: a null default from IPropertyDefault is
			// assigned as null instead of being skipped.
			rawPropertyValue = __store.GetPropertyObject("InputChannelId");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueInputChannelId)) {
					this.InputChannelId = valueInputChannelId;
				} else {
					this.InputChannelId = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsInputChannelId && (defaultPropertyMethodsInputChannelId.HasDefaultValue("InputChannelId"))) {
				var rawDefaultValueInputChannelId = defaultPropertyMethodsInputChannelId.GetDefaultValue("InputChannelId");
				if ((rawDefaultValueInputChannelId is System.String defaultValueInputChannelId)) {
					this.InputChannelId = defaultValueInputChannelId;
				} else if ((rawDefaultValueInputChannelId != null)) {
					this.InputChannelId = __converter.ChangeType<System.String>(rawDefaultValueInputChannelId);
				} else {
					// A null IPropertyDefault default clears InputChannelId to null rather than
					// "".
					this.InputChannelId = null;
				}
			} else {
				// Fixed fallback "" matches the field initialiser and the attribute Default.
				this.InputChannelId = "";
			}
			rawPropertyValue = __store.GetPropertyObject("CustomLegendText");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueCustomLegendText)) {
					this.CustomLegendText = valueCustomLegendText;
				} else {
					this.CustomLegendText = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsCustomLegendText && (defaultPropertyMethodsCustomLegendText.HasDefaultValue("CustomLegendText"))) {
				var rawDefaultValueCustomLegendText = defaultPropertyMethodsCustomLegendText.GetDefaultValue("CustomLegendText");
				if ((rawDefaultValueCustomLegendText is System.String defaultValueCustomLegendText)) {
					this.CustomLegendText = defaultValueCustomLegendText;
				} else if ((rawDefaultValueCustomLegendText != null)) {
					this.CustomLegendText = __converter.ChangeType<System.String>(rawDefaultValueCustomLegendText);
				} else {
					this.CustomLegendText = null;
				}
			} else {
				// Same string rule for CustomLegendText.
				this.CustomLegendText = "";
			}
			rawPropertyValue = __store.GetPropertyObject("GraphStyleSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource valueGraphStyleSource)) {
					this.GraphStyleSource = valueGraphStyleSource;
				} else {
					this.GraphStyleSource = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsGraphStyleSource && (defaultPropertyMethodsGraphStyleSource.HasDefaultValue("GraphStyleSource"))) {
				var rawDefaultValueGraphStyleSource = defaultPropertyMethodsGraphStyleSource.GetDefaultValue("GraphStyleSource");
				if ((rawDefaultValueGraphStyleSource is ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource defaultValueGraphStyleSource)) {
					this.GraphStyleSource = defaultValueGraphStyleSource;
				} else if ((rawDefaultValueGraphStyleSource != null)) {
					this.GraphStyleSource = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>(rawDefaultValueGraphStyleSource);
				}
			} else {
				// Fixed fallback Automatic, as in the attribute.
				this.GraphStyleSource = ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource.Automatic;
			}
			// UseCustomHeight is loaded before Height. The same flag-then-value order holds for
			// the bubble size, overhang, relative value and negative-values pairs.
			rawPropertyValue = __store.GetPropertyObject("UseCustomHeight");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Boolean valueUseCustomHeight)) {
					this.UseCustomHeight = valueUseCustomHeight;
				} else {
					this.UseCustomHeight = __converter.ChangeType<System.Boolean>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsUseCustomHeight && (defaultPropertyMethodsUseCustomHeight.HasDefaultValue("UseCustomHeight"))) {
				var rawDefaultValueUseCustomHeight = defaultPropertyMethodsUseCustomHeight.GetDefaultValue("UseCustomHeight");
				if ((rawDefaultValueUseCustomHeight is System.Boolean defaultValueUseCustomHeight)) {
					this.UseCustomHeight = defaultValueUseCustomHeight;
				} else if ((rawDefaultValueUseCustomHeight != null)) {
					this.UseCustomHeight = __converter.ChangeType<System.Boolean>(rawDefaultValueUseCustomHeight);
				}
			} else {
				this.UseCustomHeight = false;
			}
			rawPropertyValue = __store.GetPropertyObject("Height");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueHeight)) {
					this.Height = valueHeight;
				} else {
					this.Height = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsHeight && (defaultPropertyMethodsHeight.HasDefaultValue("Height"))) {
				var rawDefaultValueHeight = defaultPropertyMethodsHeight.GetDefaultValue("Height");
				if ((rawDefaultValueHeight is System.Double defaultValueHeight)) {
					this.Height = defaultValueHeight;
				} else if ((rawDefaultValueHeight != null)) {
					this.Height = __converter.ChangeType<System.Double>(rawDefaultValueHeight);
				}
			} else {
				// Used when nothing supplies a height. A store without "Height" therefore yields
				// 10, not the field's initial 0.
				this.Height = 10;
			}
			rawPropertyValue = __store.GetPropertyObject("UseCustomBubbleSize");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Boolean valueUseCustomBubbleSize)) {
					this.UseCustomBubbleSize = valueUseCustomBubbleSize;
				} else {
					this.UseCustomBubbleSize = __converter.ChangeType<System.Boolean>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsUseCustomBubbleSize && (defaultPropertyMethodsUseCustomBubbleSize.HasDefaultValue("UseCustomBubbleSize"))) {
				var rawDefaultValueUseCustomBubbleSize = defaultPropertyMethodsUseCustomBubbleSize.GetDefaultValue("UseCustomBubbleSize");
				if ((rawDefaultValueUseCustomBubbleSize is System.Boolean defaultValueUseCustomBubbleSize)) {
					this.UseCustomBubbleSize = defaultValueUseCustomBubbleSize;
				} else if ((rawDefaultValueUseCustomBubbleSize != null)) {
					this.UseCustomBubbleSize = __converter.ChangeType<System.Boolean>(rawDefaultValueUseCustomBubbleSize);
				}
			} else {
				this.UseCustomBubbleSize = false;
			}
			rawPropertyValue = __store.GetPropertyObject("BubbleSize");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueBubbleSize)) {
					this.BubbleSize = valueBubbleSize;
				} else {
					this.BubbleSize = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsBubbleSize && (defaultPropertyMethodsBubbleSize.HasDefaultValue("BubbleSize"))) {
				var rawDefaultValueBubbleSize = defaultPropertyMethodsBubbleSize.GetDefaultValue("BubbleSize");
				if ((rawDefaultValueBubbleSize is System.Double defaultValueBubbleSize)) {
					this.BubbleSize = defaultValueBubbleSize;
				} else if ((rawDefaultValueBubbleSize != null)) {
					this.BubbleSize = __converter.ChangeType<System.Double>(rawDefaultValueBubbleSize);
				}
			} else {
				// Used when nothing supplies a bubble size.
				this.BubbleSize = 50;
			}
			rawPropertyValue = __store.GetPropertyObject("UseCustomOverhang");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Boolean valueUseCustomOverhang)) {
					this.UseCustomOverhang = valueUseCustomOverhang;
				} else {
					this.UseCustomOverhang = __converter.ChangeType<System.Boolean>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsUseCustomOverhang && (defaultPropertyMethodsUseCustomOverhang.HasDefaultValue("UseCustomOverhang"))) {
				var rawDefaultValueUseCustomOverhang = defaultPropertyMethodsUseCustomOverhang.GetDefaultValue("UseCustomOverhang");
				if ((rawDefaultValueUseCustomOverhang is System.Boolean defaultValueUseCustomOverhang)) {
					this.UseCustomOverhang = defaultValueUseCustomOverhang;
				} else if ((rawDefaultValueUseCustomOverhang != null)) {
					this.UseCustomOverhang = __converter.ChangeType<System.Boolean>(rawDefaultValueUseCustomOverhang);
				}
			} else {
				this.UseCustomOverhang = false;
			}
			rawPropertyValue = __store.GetPropertyObject("Overhang");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueOverhang)) {
					this.Overhang = valueOverhang;
				} else {
					this.Overhang = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsOverhang && (defaultPropertyMethodsOverhang.HasDefaultValue("Overhang"))) {
				var rawDefaultValueOverhang = defaultPropertyMethodsOverhang.GetDefaultValue("Overhang");
				if ((rawDefaultValueOverhang is System.Double defaultValueOverhang)) {
					this.Overhang = defaultValueOverhang;
				} else if ((rawDefaultValueOverhang != null)) {
					this.Overhang = __converter.ChangeType<System.Double>(rawDefaultValueOverhang);
				}
			} else {
				// Used when nothing supplies an overhang.
				this.Overhang = 0D;
			}
			rawPropertyValue = __store.GetPropertyObject("UseCustomRelativeValue");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Boolean valueUseCustomRelativeValue)) {
					this.UseCustomRelativeValue = valueUseCustomRelativeValue;
				} else {
					this.UseCustomRelativeValue = __converter.ChangeType<System.Boolean>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsUseCustomRelativeValue && (defaultPropertyMethodsUseCustomRelativeValue.HasDefaultValue("UseCustomRelativeValue"))) {
				var rawDefaultValueUseCustomRelativeValue = defaultPropertyMethodsUseCustomRelativeValue.GetDefaultValue("UseCustomRelativeValue");
				if ((rawDefaultValueUseCustomRelativeValue is System.Boolean defaultValueUseCustomRelativeValue)) {
					this.UseCustomRelativeValue = defaultValueUseCustomRelativeValue;
				} else if ((rawDefaultValueUseCustomRelativeValue != null)) {
					this.UseCustomRelativeValue = __converter.ChangeType<System.Boolean>(rawDefaultValueUseCustomRelativeValue);
				}
			} else {
				this.UseCustomRelativeValue = false;
			}
			rawPropertyValue = __store.GetPropertyObject("RelativeValue");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueRelativeValue)) {
					this.RelativeValue = valueRelativeValue;
				} else {
					this.RelativeValue = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsRelativeValue && (defaultPropertyMethodsRelativeValue.HasDefaultValue("RelativeValue"))) {
				var rawDefaultValueRelativeValue = defaultPropertyMethodsRelativeValue.GetDefaultValue("RelativeValue");
				if ((rawDefaultValueRelativeValue is System.Double defaultValueRelativeValue)) {
					this.RelativeValue = defaultValueRelativeValue;
				} else if ((rawDefaultValueRelativeValue != null)) {
					this.RelativeValue = __converter.ChangeType<System.Double>(rawDefaultValueRelativeValue);
				}
			} else {
				// Used when nothing supplies a relative value, and the setter's NaN-aware
				// comparison then decides whether to notify.
				this.RelativeValue = double.NaN;
			}
			rawPropertyValue = __store.GetPropertyObject("UseCustomIncludeNegativeValues");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Boolean valueUseCustomIncludeNegativeValues)) {
					this.UseCustomIncludeNegativeValues = valueUseCustomIncludeNegativeValues;
				} else {
					this.UseCustomIncludeNegativeValues = __converter.ChangeType<System.Boolean>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsUseCustomIncludeNegativeValues && (defaultPropertyMethodsUseCustomIncludeNegativeValues.HasDefaultValue("UseCustomIncludeNegativeValues"))) {
				var rawDefaultValueUseCustomIncludeNegativeValues = defaultPropertyMethodsUseCustomIncludeNegativeValues.GetDefaultValue("UseCustomIncludeNegativeValues");
				if ((rawDefaultValueUseCustomIncludeNegativeValues is System.Boolean defaultValueUseCustomIncludeNegativeValues)) {
					this.UseCustomIncludeNegativeValues = defaultValueUseCustomIncludeNegativeValues;
				} else if ((rawDefaultValueUseCustomIncludeNegativeValues != null)) {
					this.UseCustomIncludeNegativeValues = __converter.ChangeType<System.Boolean>(rawDefaultValueUseCustomIncludeNegativeValues);
				}
			} else {
				this.UseCustomIncludeNegativeValues = false;
			}
			// IncludeNegativeValues follows the usual stored-value, then IPropertyDefault, path.
			rawPropertyValue = __store.GetPropertyObject("IncludeNegativeValues");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Boolean valueIncludeNegativeValues)) {
					this.IncludeNegativeValues = valueIncludeNegativeValues;
				} else {
					this.IncludeNegativeValues = __converter.ChangeType<System.Boolean>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsIncludeNegativeValues && (defaultPropertyMethodsIncludeNegativeValues.HasDefaultValue("IncludeNegativeValues"))) {
				var rawDefaultValueIncludeNegativeValues = defaultPropertyMethodsIncludeNegativeValues.GetDefaultValue("IncludeNegativeValues");
				if ((rawDefaultValueIncludeNegativeValues is System.Boolean defaultValueIncludeNegativeValues)) {
					this.IncludeNegativeValues = defaultValueIncludeNegativeValues;
				} else if ((rawDefaultValueIncludeNegativeValues != null)) {
					this.IncludeNegativeValues = __converter.ChangeType<System.Boolean>(rawDefaultValueIncludeNegativeValues);
				}
			} else {
				this.IncludeNegativeValues = __converter.ChangeType<System.Boolean>(double.NaN);
			}
			// Color is loaded as its own value here. It is read again below as the legacy input
			// for GradientColor.
			rawPropertyValue = __store.GetPropertyObject("Color");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Windows.Media.Color valueColor)) {
					this.Color = valueColor;
				} else {
					this.Color = __converter.ChangeType<System.Windows.Media.Color>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsColor && (defaultPropertyMethodsColor.HasDefaultValue("Color"))) {
				var rawDefaultValueColor = defaultPropertyMethodsColor.GetDefaultValue("Color");
				if ((rawDefaultValueColor is System.Windows.Media.Color defaultValueColor)) {
					this.Color = defaultValueColor;
				} else if ((rawDefaultValueColor != null)) {
					this.Color = __converter.ChangeType<System.Windows.Media.Color>(rawDefaultValueColor);
				}
			} else {
				// The fixed fallback goes through the converter from the name "DarkRed" rather
				// than a Colors constant.
				this.Color = __converter.ChangeType<System.Windows.Media.Color>("DarkRed");
			}
			rawPropertyValue = __store.GetPropertyObject("BorderColor");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Windows.Media.Color valueBorderColor)) {
					this.BorderColor = valueBorderColor;
				} else {
					this.BorderColor = __converter.ChangeType<System.Windows.Media.Color>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsBorderColor && (defaultPropertyMethodsBorderColor.HasDefaultValue("BorderColor"))) {
				var rawDefaultValueBorderColor = defaultPropertyMethodsBorderColor.GetDefaultValue("BorderColor");
				if ((rawDefaultValueBorderColor is System.Windows.Media.Color defaultValueBorderColor)) {
					this.BorderColor = defaultValueBorderColor;
				} else if ((rawDefaultValueBorderColor != null)) {
					this.BorderColor = __converter.ChangeType<System.Windows.Media.Color>(rawDefaultValueBorderColor);
				}
			} else {
				// Border colors fall back to the converted name "Black".
				this.BorderColor = __converter.ChangeType<System.Windows.Media.Color>("Black");
			}
			rawPropertyValue = __store.GetPropertyObject("LineWidth");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueLineWidth)) {
					this.LineWidth = valueLineWidth;
				} else {
					this.LineWidth = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsLineWidth && (defaultPropertyMethodsLineWidth.HasDefaultValue("LineWidth"))) {
				var rawDefaultValueLineWidth = defaultPropertyMethodsLineWidth.GetDefaultValue("LineWidth");
				if ((rawDefaultValueLineWidth is System.Double defaultValueLineWidth)) {
					this.LineWidth = defaultValueLineWidth;
				} else if ((rawDefaultValueLineWidth != null)) {
					this.LineWidth = __converter.ChangeType<System.Double>(rawDefaultValueLineWidth);
				}
			} else {
				this.LineWidth = 2D;
			}
			rawPropertyValue = __store.GetPropertyObject("BorderWidth");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueBorderWidth)) {
					this.BorderWidth = valueBorderWidth;
				} else {
					this.BorderWidth = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsBorderWidth && (defaultPropertyMethodsBorderWidth.HasDefaultValue("BorderWidth"))) {
				var rawDefaultValueBorderWidth = defaultPropertyMethodsBorderWidth.GetDefaultValue("BorderWidth");
				if ((rawDefaultValueBorderWidth is System.Double defaultValueBorderWidth)) {
					this.BorderWidth = defaultValueBorderWidth;
				} else if ((rawDefaultValueBorderWidth != null)) {
					this.BorderWidth = __converter.ChangeType<System.Double>(rawDefaultValueBorderWidth);
				}
			} else {
				this.BorderWidth = 0D;
			}
			rawPropertyValue = __store.GetPropertyObject("LineDashStyle");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle valueLineDashStyle)) {
					this.LineDashStyle = valueLineDashStyle;
				} else {
					this.LineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsLineDashStyle && (defaultPropertyMethodsLineDashStyle.HasDefaultValue("LineDashStyle"))) {
				var rawDefaultValueLineDashStyle = defaultPropertyMethodsLineDashStyle.GetDefaultValue("LineDashStyle");
				if ((rawDefaultValueLineDashStyle is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle defaultValueLineDashStyle)) {
					this.LineDashStyle = defaultValueLineDashStyle;
				} else if ((rawDefaultValueLineDashStyle != null)) {
					this.LineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(rawDefaultValueLineDashStyle);
				}
			} else {
				this.LineDashStyle = ZallaRen.AnalyticsProperties.Analyses.LineDashStyle.Solid;
			}
			rawPropertyValue = __store.GetPropertyObject("MarkerStyle");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is ZallaRen.Common.Enums.MarkerStyle valueMarkerStyle)) {
					this.MarkerStyle = valueMarkerStyle;
				} else {
					this.MarkerStyle = __converter.ChangeType<ZallaRen.Common.Enums.MarkerStyle>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsMarkerStyle && (defaultPropertyMethodsMarkerStyle.HasDefaultValue("MarkerStyle"))) {
				var rawDefaultValueMarkerStyle = defaultPropertyMethodsMarkerStyle.GetDefaultValue("MarkerStyle");
				if ((rawDefaultValueMarkerStyle is ZallaRen.Common.Enums.MarkerStyle defaultValueMarkerStyle)) {
					this.MarkerStyle = defaultValueMarkerStyle;
				} else if ((rawDefaultValueMarkerStyle != null)) {
					this.MarkerStyle = __converter.ChangeType<ZallaRen.Common.Enums.MarkerStyle>(rawDefaultValueMarkerStyle);
				}
			} else {
				// Marker fallbacks: Square, DarkRed, 8. The forecast markers use the same values.
				this.MarkerStyle = ZallaRen.Common.Enums.MarkerStyle.Square;
			}
			rawPropertyValue = __store.GetPropertyObject("MarkerColor");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Windows.Media.Color valueMarkerColor)) {
					this.MarkerColor = valueMarkerColor;
				} else {
					this.MarkerColor = __converter.ChangeType<System.Windows.Media.Color>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsMarkerColor && (defaultPropertyMethodsMarkerColor.HasDefaultValue("MarkerColor"))) {
				var rawDefaultValueMarkerColor = defaultPropertyMethodsMarkerColor.GetDefaultValue("MarkerColor");
				if ((rawDefaultValueMarkerColor is System.Windows.Media.Color defaultValueMarkerColor)) {
					this.MarkerColor = defaultValueMarkerColor;
				} else if ((rawDefaultValueMarkerColor != null)) {
					this.MarkerColor = __converter.ChangeType<System.Windows.Media.Color>(rawDefaultValueMarkerColor);
				}
			} else {
				this.MarkerColor = __converter.ChangeType<System.Windows.Media.Color>("DarkRed");
			}
			rawPropertyValue = __store.GetPropertyObject("MarkerSize");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueMarkerSize)) {
					this.MarkerSize = valueMarkerSize;
				} else {
					this.MarkerSize = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsMarkerSize && (defaultPropertyMethodsMarkerSize.HasDefaultValue("MarkerSize"))) {
				var rawDefaultValueMarkerSize = defaultPropertyMethodsMarkerSize.GetDefaultValue("MarkerSize");
				if ((rawDefaultValueMarkerSize is System.Double defaultValueMarkerSize)) {
					this.MarkerSize = defaultValueMarkerSize;
				} else if ((rawDefaultValueMarkerSize != null)) {
					this.MarkerSize = __converter.ChangeType<System.Double>(rawDefaultValueMarkerSize);
				}
			} else {
				this.MarkerSize = 8D;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastColor");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Windows.Media.Color valueForecastColor)) {
					this.ForecastColor = valueForecastColor;
				} else {
					this.ForecastColor = __converter.ChangeType<System.Windows.Media.Color>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastColor && (defaultPropertyMethodsForecastColor.HasDefaultValue("ForecastColor"))) {
				var rawDefaultValueForecastColor = defaultPropertyMethodsForecastColor.GetDefaultValue("ForecastColor");
				if ((rawDefaultValueForecastColor is System.Windows.Media.Color defaultValueForecastColor)) {
					this.ForecastColor = defaultValueForecastColor;
				} else if ((rawDefaultValueForecastColor != null)) {
					this.ForecastColor = __converter.ChangeType<System.Windows.Media.Color>(rawDefaultValueForecastColor);
				}
			} else {
				// ForecastColor loads as its own value and is read again below as input for
				// ForecastGradientColor.
				this.ForecastColor = __converter.ChangeType<System.Windows.Media.Color>("DarkRed");
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastBorderColor");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Windows.Media.Color valueForecastBorderColor)) {
					this.ForecastBorderColor = valueForecastBorderColor;
				} else {
					this.ForecastBorderColor = __converter.ChangeType<System.Windows.Media.Color>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastBorderColor && (defaultPropertyMethodsForecastBorderColor.HasDefaultValue("ForecastBorderColor"))) {
				var rawDefaultValueForecastBorderColor = defaultPropertyMethodsForecastBorderColor.GetDefaultValue("ForecastBorderColor");
				if ((rawDefaultValueForecastBorderColor is System.Windows.Media.Color defaultValueForecastBorderColor)) {
					this.ForecastBorderColor = defaultValueForecastBorderColor;
				} else if ((rawDefaultValueForecastBorderColor != null)) {
					this.ForecastBorderColor = __converter.ChangeType<System.Windows.Media.Color>(rawDefaultValueForecastBorderColor);
				}
			} else {
				this.ForecastBorderColor = __converter.ChangeType<System.Windows.Media.Color>("Black");
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastLineWidth");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueForecastLineWidth)) {
					this.ForecastLineWidth = valueForecastLineWidth;
				} else {
					this.ForecastLineWidth = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastLineWidth && (defaultPropertyMethodsForecastLineWidth.HasDefaultValue("ForecastLineWidth"))) {
				var rawDefaultValueForecastLineWidth = defaultPropertyMethodsForecastLineWidth.GetDefaultValue("ForecastLineWidth");
				if ((rawDefaultValueForecastLineWidth is System.Double defaultValueForecastLineWidth)) {
					this.ForecastLineWidth = defaultValueForecastLineWidth;
				} else if ((rawDefaultValueForecastLineWidth != null)) {
					this.ForecastLineWidth = __converter.ChangeType<System.Double>(rawDefaultValueForecastLineWidth);
				}
			} else {
				this.ForecastLineWidth = 2D;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastBorderWidth");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueForecastBorderWidth)) {
					this.ForecastBorderWidth = valueForecastBorderWidth;
				} else {
					this.ForecastBorderWidth = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastBorderWidth && (defaultPropertyMethodsForecastBorderWidth.HasDefaultValue("ForecastBorderWidth"))) {
				var rawDefaultValueForecastBorderWidth = defaultPropertyMethodsForecastBorderWidth.GetDefaultValue("ForecastBorderWidth");
				if ((rawDefaultValueForecastBorderWidth is System.Double defaultValueForecastBorderWidth)) {
					this.ForecastBorderWidth = defaultValueForecastBorderWidth;
				} else if ((rawDefaultValueForecastBorderWidth != null)) {
					this.ForecastBorderWidth = __converter.ChangeType<System.Double>(rawDefaultValueForecastBorderWidth);
				}
			} else {
				this.ForecastBorderWidth = 0D;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastLineDashStyle");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle valueForecastLineDashStyle)) {
					this.ForecastLineDashStyle = valueForecastLineDashStyle;
				} else {
					this.ForecastLineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastLineDashStyle && (defaultPropertyMethodsForecastLineDashStyle.HasDefaultValue("ForecastLineDashStyle"))) {
				var rawDefaultValueForecastLineDashStyle = defaultPropertyMethodsForecastLineDashStyle.GetDefaultValue("ForecastLineDashStyle");
				if ((rawDefaultValueForecastLineDashStyle is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle defaultValueForecastLineDashStyle)) {
					this.ForecastLineDashStyle = defaultValueForecastLineDashStyle;
				} else if ((rawDefaultValueForecastLineDashStyle != null)) {
					this.ForecastLineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(rawDefaultValueForecastLineDashStyle);
				}
			} else {
				this.ForecastLineDashStyle = ZallaRen.AnalyticsProperties.Analyses.LineDashStyle.Solid;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastMarkerStyle");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is ZallaRen.Common.Enums.MarkerStyle valueForecastMarkerStyle)) {
					this.ForecastMarkerStyle = valueForecastMarkerStyle;
				} else {
					this.ForecastMarkerStyle = __converter.ChangeType<ZallaRen.Common.Enums.MarkerStyle>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastMarkerStyle && (defaultPropertyMethodsForecastMarkerStyle.HasDefaultValue("ForecastMarkerStyle"))) {
				var rawDefaultValueForecastMarkerStyle = defaultPropertyMethodsForecastMarkerStyle.GetDefaultValue("ForecastMarkerStyle");
				if ((rawDefaultValueForecastMarkerStyle is ZallaRen.Common.Enums.MarkerStyle defaultValueForecastMarkerStyle)) {
					this.ForecastMarkerStyle = defaultValueForecastMarkerStyle;
				} else if ((rawDefaultValueForecastMarkerStyle != null)) {
					this.ForecastMarkerStyle = __converter.ChangeType<ZallaRen.Common.Enums.MarkerStyle>(rawDefaultValueForecastMarkerStyle);
				}
			} else {
				this.ForecastMarkerStyle = ZallaRen.Common.Enums.MarkerStyle.Square;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastMarkerColor");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Windows.Media.Color valueForecastMarkerColor)) {
					this.ForecastMarkerColor = valueForecastMarkerColor;
				} else {
					this.ForecastMarkerColor = __converter.ChangeType<System.Windows.Media.Color>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastMarkerColor && (defaultPropertyMethodsForecastMarkerColor.HasDefaultValue("ForecastMarkerColor"))) {
				var rawDefaultValueForecastMarkerColor = defaultPropertyMethodsForecastMarkerColor.GetDefaultValue("ForecastMarkerColor");
				if ((rawDefaultValueForecastMarkerColor is System.Windows.Media.Color defaultValueForecastMarkerColor)) {
					this.ForecastMarkerColor = defaultValueForecastMarkerColor;
				} else if ((rawDefaultValueForecastMarkerColor != null)) {
					this.ForecastMarkerColor = __converter.ChangeType<System.Windows.Media.Color>(rawDefaultValueForecastMarkerColor);
				}
			} else {
				this.ForecastMarkerColor = __converter.ChangeType<System.Windows.Media.Color>("DarkRed");
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastMarkerSize");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.Double valueForecastMarkerSize)) {
					this.ForecastMarkerSize = valueForecastMarkerSize;
				} else {
					this.ForecastMarkerSize = __converter.ChangeType<System.Double>(rawPropertyValue);
				}
			} else if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastMarkerSize && (defaultPropertyMethodsForecastMarkerSize.HasDefaultValue("ForecastMarkerSize"))) {
				var rawDefaultValueForecastMarkerSize = defaultPropertyMethodsForecastMarkerSize.GetDefaultValue("ForecastMarkerSize");
				if ((rawDefaultValueForecastMarkerSize is System.Double defaultValueForecastMarkerSize)) {
					this.ForecastMarkerSize = defaultValueForecastMarkerSize;
				} else if ((rawDefaultValueForecastMarkerSize != null)) {
					this.ForecastMarkerSize = __converter.ChangeType<System.Double>(rawDefaultValueForecastMarkerSize);
				}
			} else {
				this.ForecastMarkerSize = 8D;
			}
			// The nested Glyphs store is expected to be an ImmutableSearchTree. Any other stored
			// type is treated as absent.
			ZallaRen.Common.Collections.ImmutableSearchTree<string, object> GlyphsRecordStore = (__store.GetPropertyObject("Glyphs") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>);
			if ((this.Glyphs is GlyphsProperties NestedGlyphs)) {
				// An absent store is replaced by an empty tree, so the nested load still runs and
				// sets Glyphs' own defaults.
				new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Glyphs", GlyphsRecordStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(NestedGlyphs, __converter, __factory);
			}
			// GradientColor comes from its nested store. When that store is absent, the value
			// comes from IPropertyDefault or from the converted name "DarkRed".
			ZallaRen.Common.Collections.ImmutableSearchTree<string, object> GradientColorRecordStore = (__store.GetPropertyObject("GradientColor") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>);
			ZallaRen.AnalyticsProperties.Analyses.GradientColor GradientColorRecordValue = null;
			// No nested store means the record was never saved in nested form, for example when
			// only a legacy "Color" entry is present.
			if ((GradientColorRecordStore == null)) {
				if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsGradientColor && (defaultPropertyMethodsGradientColor.HasDefaultValue("GradientColor"))) {
					var defaultRecordGradientColor = defaultPropertyMethodsGradientColor.GetDefaultValue("GradientColor");
					if ((defaultRecordGradientColor is ZallaRen.AnalyticsProperties.Analyses.GradientColor gradientColor0)) {
						GradientColorRecordValue = gradientColor0;
					} else if ((defaultRecordGradientColor != null)) {
						GradientColorRecordValue = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(defaultRecordGradientColor);
					}
				} else {
					// Fixed fallback: the converter builds a GradientColor from the name
					// "DarkRed".
					GradientColorRecordValue = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("DarkRed");
				}
			} else {
				// The nested store is wrapped so the factory can see it and the record can load
				// from it.
				var nestedStoreGradientColor = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GradientColor", GradientColorRecordStore);
				// The factory chooses the instance. It receives the wrapped nested store as
				// context.
				GradientColorRecordValue = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColor", nestedStoreGradientColor);
				// A null factory result skips loading. The value then stays null and GradientColor
				// keeps its current value.
				if ((GradientColorRecordValue != null)) {
					nestedStoreGradientColor.LoadRecord(GradientColorRecordValue, __converter, __factory);
				}
			}
			// The legacy Color is re-applied on every load, whether the gradient came from a
			// nested store or from a default.
			if ((GradientColorRecordValue != null)) {
				object legacyRecordGradientColor;
				// The raw store value is read, not this.Color. A stored Color therefore takes part
				// even though the property was already set above.
				legacyRecordGradientColor = __store.GetPropertyObject("Color");
				if ((legacyRecordGradientColor == null)) {
					if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault legacyDefaultsGradientColor && (legacyDefaultsGradientColor.HasDefaultValue("Color"))) {
						legacyRecordGradientColor = legacyDefaultsGradientColor.GetDefaultValue("Color");
					} else {
						// Without a stored Color or a default for it, the name "DarkRed" is used,
						// matching ApplyVariablesGenerated, which stores null when StartColor
						// equals DarkRed.
						legacyRecordGradientColor = "DarkRed";
					}
				}
				if ((legacyRecordGradientColor != null)) {
					System.Windows.Media.Color legacyRecordGradientColorColor;
					if ((legacyRecordGradientColor is System.Windows.Media.Color gradientColor1)) {
						legacyRecordGradientColorColor = gradientColor1;
					} else {
						// Non-Color values, for example the name string, go through the converter
						// before ApplyLegacy.
						legacyRecordGradientColorColor = __converter.ChangeType<System.Windows.Media.Color>(legacyRecordGradientColor);
					}
					// ApplyLegacy returns the record to use, and this replaces the one loaded
					// above.
					GradientColorRecordValue = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(legacyRecordGradientColorColor, GradientColorRecordValue);
				}
			}
			// GradientColor changes only when a record was produced. A null result keeps the
			// previous value.
			if ((GradientColorRecordValue != null)) {
				this.GradientColor = GradientColorRecordValue;
			}
			// Same steps as GradientColor without the legacy step, since this record has no
			// mirror.
			ZallaRen.Common.Collections.ImmutableSearchTree<string, object> GradientColorTwoRecordStore = (__store.GetPropertyObject("GradientColorTwo") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>);
			ZallaRen.AnalyticsProperties.Analyses.GradientColor GradientColorTwoRecordValue = null;
			if ((GradientColorTwoRecordStore == null)) {
				if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsGradientColorTwo && (defaultPropertyMethodsGradientColorTwo.HasDefaultValue("GradientColorTwo"))) {
					var defaultRecordGradientColorTwo = defaultPropertyMethodsGradientColorTwo.GetDefaultValue("GradientColorTwo");
					if ((defaultRecordGradientColorTwo is ZallaRen.AnalyticsProperties.Analyses.GradientColor gradientColor2)) {
						GradientColorTwoRecordValue = gradientColor2;
					} else if ((defaultRecordGradientColorTwo != null)) {
						GradientColorTwoRecordValue = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(defaultRecordGradientColorTwo);
					}
				} else {
					GradientColorTwoRecordValue = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("DarkRed");
				}
			} else {
				var nestedStoreGradientColorTwo = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GradientColorTwo", GradientColorTwoRecordStore);
				GradientColorTwoRecordValue = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColorTwo", nestedStoreGradientColorTwo);
				if ((GradientColorTwoRecordValue != null)) {
					nestedStoreGradientColorTwo.LoadRecord(GradientColorTwoRecordValue, __converter, __factory);
				}
			}
			if ((GradientColorTwoRecordValue != null)) {
				this.GradientColorTwo = GradientColorTwoRecordValue;
			}
			// Forecast gradient: same steps, with ForecastColor as the legacy input.
			ZallaRen.Common.Collections.ImmutableSearchTree<string, object> ForecastGradientColorRecordStore = (__store.GetPropertyObject("ForecastGradientColor") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>);
			ZallaRen.AnalyticsProperties.Analyses.GradientColor ForecastGradientColorRecordValue = null;
			if ((ForecastGradientColorRecordStore == null)) {
				if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastGradientColor && (defaultPropertyMethodsForecastGradientColor.HasDefaultValue("ForecastGradientColor"))) {
					var defaultRecordForecastGradientColor = defaultPropertyMethodsForecastGradientColor.GetDefaultValue("ForecastGradientColor");
					if ((defaultRecordForecastGradientColor is ZallaRen.AnalyticsProperties.Analyses.GradientColor gradientColor3)) {
						ForecastGradientColorRecordValue = gradientColor3;
					} else if ((defaultRecordForecastGradientColor != null)) {
						ForecastGradientColorRecordValue = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(defaultRecordForecastGradientColor);
					}
				} else {
					ForecastGradientColorRecordValue = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("DarkRed");
				}
			} else {
				var nestedStoreForecastGradientColor = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("ForecastGradientColor", ForecastGradientColorRecordStore);
				ForecastGradientColorRecordValue = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "ForecastGradientColor", nestedStoreForecastGradientColor);
				if ((ForecastGradientColorRecordValue != null)) {
					nestedStoreForecastGradientColor.LoadRecord(ForecastGradientColorRecordValue, __converter, __factory);
				}
			}
			if ((ForecastGradientColorRecordValue != null)) {
				object legacyRecordForecastGradientColor;
				// The raw stored ForecastColor feeds ApplyLegacy, independent of the ForecastColor
				// property loaded earlier.
				legacyRecordForecastGradientColor = __store.GetPropertyObject("ForecastColor");
				if ((legacyRecordForecastGradientColor == null)) {
					if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault legacyDefaultsForecastGradientColor && (legacyDefaultsForecastGradientColor.HasDefaultValue("ForecastColor"))) {
						legacyRecordForecastGradientColor = legacyDefaultsForecastGradientColor.GetDefaultValue("ForecastColor");
					} else {
						legacyRecordForecastGradientColor = "DarkRed";
					}
				}
				if ((legacyRecordForecastGradientColor != null)) {
					System.Windows.Media.Color legacyRecordForecastGradientColorColor;
					if ((legacyRecordForecastGradientColor is System.Windows.Media.Color gradientColor4)) {
						legacyRecordForecastGradientColorColor = gradientColor4;
					} else {
						legacyRecordForecastGradientColorColor = __converter.ChangeType<System.Windows.Media.Color>(legacyRecordForecastGradientColor);
					}
					// As for GradientColor, the returned record replaces the one loaded from the
					// store or the default.
					ForecastGradientColorRecordValue = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(legacyRecordForecastGradientColorColor, ForecastGradientColorRecordValue);
				}
			}
			if ((ForecastGradientColorRecordValue != null)) {
				this.ForecastGradientColor = ForecastGradientColorRecordValue;
			}
			// Second forecast gradient, with no legacy step.
			ZallaRen.Common.Collections.ImmutableSearchTree<string, object> ForecastGradientColorTwoRecordStore = (__store.GetPropertyObject("ForecastGradientColorTwo") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>);
			ZallaRen.AnalyticsProperties.Analyses.GradientColor ForecastGradientColorTwoRecordValue = null;
			if ((ForecastGradientColorTwoRecordStore == null)) {
				if ((this as ZallaRen.AnalyticsProperties.IPropertyDefault) is ZallaRen.AnalyticsProperties.IPropertyDefault defaultPropertyMethodsForecastGradientColorTwo && (defaultPropertyMethodsForecastGradientColorTwo.HasDefaultValue("ForecastGradientColorTwo"))) {
					var defaultRecordForecastGradientColorTwo = defaultPropertyMethodsForecastGradientColorTwo.GetDefaultValue("ForecastGradientColorTwo");
					if ((defaultRecordForecastGradientColorTwo is ZallaRen.AnalyticsProperties.Analyses.GradientColor gradientColor5)) {
						ForecastGradientColorTwoRecordValue = gradientColor5;
					} else if ((defaultRecordForecastGradientColorTwo != null)) {
						ForecastGradientColorTwoRecordValue = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(defaultRecordForecastGradientColorTwo);
					}
				} else {
					ForecastGradientColorTwoRecordValue = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("DarkRed");
				}
			} else {
				var nestedStoreForecastGradientColorTwo = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("ForecastGradientColorTwo", ForecastGradientColorTwoRecordStore);
				ForecastGradientColorTwoRecordValue = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "ForecastGradientColorTwo", nestedStoreForecastGradientColorTwo);
				if ((ForecastGradientColorTwoRecordValue != null)) {
					nestedStoreForecastGradientColorTwo.LoadRecord(ForecastGradientColorTwoRecordValue, __converter, __factory);
				}
			}
			if ((ForecastGradientColorTwoRecordValue != null)) {
				this.ForecastGradientColorTwo = ForecastGradientColorTwoRecordValue;
			}
			// Source strings have no IPropertyDefault lookup. An absent key always resets them to
			// null, so an earlier reference does not survive a load.
			rawPropertyValue = __store.GetPropertyObject("LegendModeSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueLegendModeSource)) {
					this.LegendModeSource = valueLegendModeSource;
				} else {
					this.LegendModeSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				// Null means no variable link for LegendMode.
				this.LegendModeSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("InputChannelIdSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueInputChannelIdSource)) {
					this.InputChannelIdSource = valueInputChannelIdSource;
				} else {
					this.InputChannelIdSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.InputChannelIdSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("CustomLegendTextSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueCustomLegendTextSource)) {
					this.CustomLegendTextSource = valueCustomLegendTextSource;
				} else {
					this.CustomLegendTextSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.CustomLegendTextSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("GraphStyleSourceSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueGraphStyleSourceSource)) {
					this.GraphStyleSourceSource = valueGraphStyleSourceSource;
				} else {
					this.GraphStyleSourceSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.GraphStyleSourceSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("HeightSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueHeightSource)) {
					this.HeightSource = valueHeightSource;
				} else {
					this.HeightSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.HeightSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("BubbleSizeSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueBubbleSizeSource)) {
					this.BubbleSizeSource = valueBubbleSizeSource;
				} else {
					this.BubbleSizeSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.BubbleSizeSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("OverhangSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueOverhangSource)) {
					this.OverhangSource = valueOverhangSource;
				} else {
					this.OverhangSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.OverhangSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("RelativeValueSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueRelativeValueSource)) {
					this.RelativeValueSource = valueRelativeValueSource;
				} else {
					this.RelativeValueSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.RelativeValueSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("IncludeNegativeValuesSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueIncludeNegativeValuesSource)) {
					this.IncludeNegativeValuesSource = valueIncludeNegativeValuesSource;
				} else {
					this.IncludeNegativeValuesSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.IncludeNegativeValuesSource = null;
			}
			// The style sources follow. Their order here differs from ApplyVariablesGenerated, but
			// each one is independent.
			rawPropertyValue = __store.GetPropertyObject("BorderColorSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueBorderColorSource)) {
					this.BorderColorSource = valueBorderColorSource;
				} else {
					this.BorderColorSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.BorderColorSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("LineWidthSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueLineWidthSource)) {
					this.LineWidthSource = valueLineWidthSource;
				} else {
					this.LineWidthSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.LineWidthSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("BorderWidthSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueBorderWidthSource)) {
					this.BorderWidthSource = valueBorderWidthSource;
				} else {
					this.BorderWidthSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.BorderWidthSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("LineDashStyleSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueLineDashStyleSource)) {
					this.LineDashStyleSource = valueLineDashStyleSource;
				} else {
					this.LineDashStyleSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.LineDashStyleSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("MarkerStyleSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueMarkerStyleSource)) {
					this.MarkerStyleSource = valueMarkerStyleSource;
				} else {
					this.MarkerStyleSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.MarkerStyleSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("MarkerColorSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueMarkerColorSource)) {
					this.MarkerColorSource = valueMarkerColorSource;
				} else {
					this.MarkerColorSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.MarkerColorSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("MarkerSizeSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueMarkerSizeSource)) {
					this.MarkerSizeSource = valueMarkerSizeSource;
				} else {
					this.MarkerSizeSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.MarkerSizeSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastBorderColorSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastBorderColorSource)) {
					this.ForecastBorderColorSource = valueForecastBorderColorSource;
				} else {
					this.ForecastBorderColorSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastBorderColorSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastLineWidthSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastLineWidthSource)) {
					this.ForecastLineWidthSource = valueForecastLineWidthSource;
				} else {
					this.ForecastLineWidthSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastLineWidthSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastBorderWidthSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastBorderWidthSource)) {
					this.ForecastBorderWidthSource = valueForecastBorderWidthSource;
				} else {
					this.ForecastBorderWidthSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastBorderWidthSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastLineDashStyleSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastLineDashStyleSource)) {
					this.ForecastLineDashStyleSource = valueForecastLineDashStyleSource;
				} else {
					this.ForecastLineDashStyleSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastLineDashStyleSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastMarkerStyleSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastMarkerStyleSource)) {
					this.ForecastMarkerStyleSource = valueForecastMarkerStyleSource;
				} else {
					this.ForecastMarkerStyleSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastMarkerStyleSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastMarkerColorSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastMarkerColorSource)) {
					this.ForecastMarkerColorSource = valueForecastMarkerColorSource;
				} else {
					this.ForecastMarkerColorSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastMarkerColorSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastMarkerSizeSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastMarkerSizeSource)) {
					this.ForecastMarkerSizeSource = valueForecastMarkerSizeSource;
				} else {
					this.ForecastMarkerSizeSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastMarkerSizeSource = null;
			}
			// The four gradient sources are read last. Resolution does not depend on this order,
			// because these values are only stored here.
			rawPropertyValue = __store.GetPropertyObject("GradientColorSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueGradientColorSource)) {
					this.GradientColorSource = valueGradientColorSource;
				} else {
					this.GradientColorSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.GradientColorSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("GradientColorTwoSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueGradientColorTwoSource)) {
					this.GradientColorTwoSource = valueGradientColorTwoSource;
				} else {
					this.GradientColorTwoSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.GradientColorTwoSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastGradientColorSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastGradientColorSource)) {
					this.ForecastGradientColorSource = valueForecastGradientColorSource;
				} else {
					this.ForecastGradientColorSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastGradientColorSource = null;
			}
			rawPropertyValue = __store.GetPropertyObject("ForecastGradientColorTwoSource");
			if ((rawPropertyValue != null)) {
				if ((rawPropertyValue is System.String valueForecastGradientColorTwoSource)) {
					this.ForecastGradientColorTwoSource = valueForecastGradientColorTwoSource;
				} else {
					this.ForecastGradientColorTwoSource = __converter.ChangeType<System.String>(rawPropertyValue);
				}
			} else {
				this.ForecastGradientColorTwoSource = null;
			}
			// The completion hook runs only when this object implements
			// IManuscriptPropertiesState, and only after every property above, nested records
			// included, has been set.
			if ((this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState) is ZallaRen.AnalyticsProperties.IManuscriptPropertiesState manuscriptPropertiesState) {
				manuscriptPropertiesState.DoneSettingPropertiesFromSet();
			}
		}
	}
}
