/*
 * Holds a group of legend settings (position, visibility flags, border, background, sizes and
 * spacing) and moves them between three places: a keyed property store, document variables and
 * other instances of the same class. LoadRecordFromStoreGenerated reads every setting out of the
 * store and falls back to an instance default or a literal when a key is missing.
 * ApplyVariablesGenerated is registered by the static constructor; it rewrites store entries from
 * variables named by the paired "...Source" strings, so those values reach the properties only
 * when the store is loaded afterwards. ApplyTo copies settings onto another instance under an
 * optional per-name filter. The nested Background and the flat BackgroundColor are kept linked on
 * each of these paths.
 */
using System;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using System.Windows.Media;
using System.Windows;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Every ManuscriptProperty declared here, except BackgroundColor, has a string companion named
	/// after it with a "Source" suffix; that string holds the variable name the value may be bound
	/// to. ActualShowLegend and ExpressionContext are marked PresentationProperty instead and
	/// travel only through ApplyTo. The code is laid out as flat, repeated blocks, one per
	/// property, so adding a setting means adding a field, a property, a source, and a matching
	/// block in each of the three generated methods.
	/// </summary>
	[ManuscriptGenerator]
	[CLSCompliant(false)]
	public class LegendProperties : FontPropertiesBase
	{
		/// <summary>
		/// The initial values below are repeated in two other places: the Default of each
		/// property's attribute and the literal fallback that LoadRecordFromStoreGenerated assigns
		/// when neither the store nor an instance default supplies a value. Changing only one of
		/// the three would make a freshly constructed object differ from one loaded from an empty
		/// store.
		/// </summary>
		private bool m_showAnalysisInLegend  = true;
		private bool m_showListDescriptionInLegend  = true;
		private bool m_showLegend  = true;
		/// <summary>
		/// The load path rebuilds this same default by passing the string "LightBlue" through the
		/// converter rather than using the Colors constant, so the converter must accept named
		/// colors for the fallback to work.
		/// </summary>
		private Color m_borderColor = Colors.LightBlue;
		private double m_borderWidth = 1.0;
		private bool m_borderRounding = true;
		private LegendLocation m_location = LegendLocation.BottomLeft;
		/// <summary>
		/// Right and Bottom start at 0.5, while Left and Top (declared near the end of the class
		/// without initializers) start at the double default of 0.0; the attributes and load
		/// fallbacks use the same pairs.
		/// </summary>
		private double m_right = 0.5;
		private double m_bottom = 0.5;
		private double m_margin = 4.0;
		private bool m_verticalFit = true;
		private HorizontalAlignment m_alignment = HorizontalAlignment.Stretch;
		private double m_distance = 10;
		private int m_sampleSize = 10;
		private double m_spacing = 4;
		/// <summary>
		/// Both background fields start from the same ARGB arguments. The attribute defaults and
		/// the load fallbacks for Background and BackgroundColor express that value as the same
		/// string literal, converted at run time, so the field initializers and that literal must
		/// be changed together.
		/// </summary>
		private GradientColor m_background = new GradientColor(Color.FromArgb((byte)0x0C, 0x00, 0x00, 0x00));
		private Color m_backgroundColor = Color.FromArgb((byte)0x0C, 0x00, 0x00, 0x00);
		/// <summary>
		/// NaN is the default, and NaN compares unequal to everything including itself, so code
		/// that tests SampleWidth against its default with == never matches; double.IsNaN is needed
		/// for that test.
		/// </summary>
		private double m_sampleWidth = Double.NaN;

		/// <summary>
		/// Forwards fixed arguments to FontPropertiesBase; all legend-specific state comes from the
		/// field initializers above.
		/// </summary>
		public LegendProperties() : base(default(FontWeight), 12.0, null)
		{
		}

		/// <summary>
		/// Each value property reads its backing field and writes through UpdateProperty; the
		/// attribute carries the display text and the Default that the load fallbacks repeat.
		/// </summary>
		[ManuscriptProperty("Legend location", Default = LegendLocation.BottomLeft)] public LegendLocation Location { get => m_location; set => UpdateProperty(ref m_location, value); }
		[ManuscriptProperty("Show analysis in legend", Default = true)] public bool ShowAnalysisInLegend { get => m_showAnalysisInLegend; set => UpdateProperty(ref m_showAnalysisInLegend, value); }
		[ManuscriptProperty("", Default = true)] public bool ShowListDescriptionInLegend { get => m_showListDescriptionInLegend; set => UpdateProperty(ref m_showListDescriptionInLegend, value); }
		[ManuscriptProperty("Show legend", Default = true)] public bool ShowLegend { get => m_showLegend; set => UpdateProperty(ref m_showLegend, value); }
		/// <summary>
		/// m_showLegendLabels is declared further down with no initializer, so it starts as false,
		/// which matches Default = false and the load fallback.
		/// </summary>
		[ManuscriptProperty("Show legend labels", Default = false)] public bool ShowLegendLabels { get => m_showLegendLabels; set => UpdateProperty(ref m_showLegendLabels, value); }
		/// <summary>
		/// Background is a nested GradientColor whose StartColor is mirrored into BackgroundColor.
		/// In this file the mirror shows up in two places: ApplyVariablesGenerated writes the
		/// variable's StartColor into the "BackgroundColor" store key, and
		/// LoadRecordFromStoreGenerated passes BackgroundColor back through
		/// GradientColor.ApplyLegacy to rebuild Background.
		/// </summary>
		[ManuscriptNestedProperty(TreatAsValueType = true, Default = "#0C000000", IsStyle = true)]
		[ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(BackgroundColor), TransferBack = nameof(GradientColor.ApplyLegacy))] public GradientColor Background { get => m_background; set => UpdateProperty(ref m_background, value); }
		/// <summary>
		/// JsonIgnore keeps BackgroundColor out of System.Text.Json output, so on that path its
		/// value survives only inside Background. It is still copied by ApplyTo and loaded from the
		/// store, and on load it is folded back into Background.
		/// </summary>
		[ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true), JsonIgnore] public Color BackgroundColor { get => m_backgroundColor; set => UpdateProperty(ref m_backgroundColor, value); }
		[ManuscriptProperty("Legend border color", Default ="LightBlue", IsStyle = true)] public Color BorderColor { get => m_borderColor; set => UpdateProperty(ref m_borderColor, value); }
		[ManuscriptProperty("Legend border width", Default = 1.0, IsStyle = true)] public double BorderWidth { get => m_borderWidth; set => UpdateProperty(ref m_borderWidth, value); }
		[ManuscriptProperty("Rounded corners on legend border", Default = true, IsStyle = true)] public bool BorderRounding { get => m_borderRounding; set => UpdateProperty(ref m_borderRounding, value); }
		/// <summary>
		/// m_layoutMode has no initializer, so a new instance holds the enum's zero value until a
		/// load assigns Simple (or a stored or default value).
		/// </summary>
		[ManuscriptProperty("Legend layout mode", Default = LegendLayoutMode.Simple, IsStyle = true)] public LegendLayoutMode LayoutMode { get => m_layoutMode; set => UpdateProperty(ref m_layoutMode, value); }
		/// <summary>
		/// Left, Top, HorizontalFit, IsReversed and HideForecast also use uninitialized fields and
		/// start at their type defaults (0.0 or false), which agree with their attribute Defaults.
		/// </summary>
		[ManuscriptProperty("Legend left position", Default = 0.0)] public double Left { get => m_left; set => UpdateProperty(ref m_left, value); }
		[ManuscriptProperty("Legend right position", Default = 0.5)] public double Right { get => m_right; set => UpdateProperty(ref m_right, value); }
		[ManuscriptProperty("Legend top position", Default = 0.0)] public double Top { get => m_top; set => UpdateProperty(ref m_top, value); }
		[ManuscriptProperty("Legend bottom position", Default = 0.5)] public double Bottom { get => m_bottom; set => UpdateProperty(ref m_bottom, value); }
		[ManuscriptProperty("Legend margin", Default = 4.0, IsStyle = true)] public double Margin { get => m_margin; set => UpdateProperty(ref m_margin, value); }
		[ManuscriptProperty("Legend item spacing", Default = 4.0, IsStyle = true)] public double Spacing { get => m_spacing; set => UpdateProperty(ref m_spacing, value); }
		[ManuscriptProperty("Legend horizontal fit", Default = false, IsStyle = true)] public bool HorizontalFit { get => m_horizontalFit; set => UpdateProperty(ref m_horizontalFit, value); }
		[ManuscriptProperty("Legend vertical fit", Default = true, IsStyle = true)] public bool VerticalFit { get => m_verticalFit; set => UpdateProperty(ref m_verticalFit, value); }
		[ManuscriptProperty("Legend alignment", Default = HorizontalAlignment.Stretch, IsStyle = true)] public HorizontalAlignment Alignment { get => m_alignment; set => UpdateProperty(ref m_alignment, value); }
		[ManuscriptProperty("Show legend items in reverse order", Default = false, IsStyle = true)] public bool IsReversed { get => m_isReversed; set => UpdateProperty(ref m_isReversed, value); }
		[ManuscriptProperty("Distance", Default = 10.0, IsStyle = true)] public double Distance { get => m_distance; set => UpdateProperty(ref m_distance, value); }
		/// <summary>
		/// SampleSize is the only int setting; a stored or variable value of another numeric type
		/// goes through a ChangeType call to int on both the load and the variable path.
		/// </summary>
		[ManuscriptProperty("Sample height", Default = 10, IsStyle = true)] public int SampleSize { get => m_sampleSize; set => UpdateProperty(ref m_sampleSize, value); }
		/// <summary>
		/// A NaN width is a real stored value, not a missing one: the load treats only a null store
		/// entry as absent, so a stored NaN is assigned as is.
		/// </summary>
		[ManuscriptProperty("Sample width", Default = double.NaN, IsStyle = true)] public double SampleWidth { get => m_sampleWidth; set => UpdateProperty(ref m_sampleWidth, value); }
		[ManuscriptProperty("Hide forecast", Default = false, IsStyle = true)] public bool HideForecast { get => m_hideForecast; set => UpdateProperty(ref m_hideForecast, value); }

		/// <summary>
		/// Copies this instance's settings onto target. The base class copies its own members
		/// first; then, only when target is also a LegendProperties, every property declared in
		/// this class is copied, each guarded by the filter. The filter is called with this
		/// instance and the property name, and a null filter copies everything. Background is
		/// copied last as a separately built nested object.
		/// </summary>
		public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			// The null check runs before the base call, so the base class never receives a null
			// target from here.
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			// A target that is only a FontPropertiesBase receives the base members and nothing
			// more, because the cast below yields null and the method returns.
			base.ApplyTo(target, recordFactory, filter);

			var obj = target as LegendProperties;

			if (obj == null)
				return;

			// The filter can skip any single name. For example, a filter that returns false only
			// for "Margin" leaves the target's Margin as it was while every other setting is
			// overwritten. The presentation-only ActualShowLegend and ExpressionContext are copied
			// here too, although the store load never sets them.
			if (filter == null  || filter(this, nameof(ActualShowLegend)))
				obj.ActualShowLegend = this.ActualShowLegend;

			if (filter == null  || filter(this, nameof(ExpressionContext)))
				obj.ExpressionContext = this.ExpressionContext;

			if (filter == null  || filter(this, nameof(Location)))
				obj.Location = this.Location;

			if (filter == null  || filter(this, nameof(ShowAnalysisInLegend)))
				obj.ShowAnalysisInLegend = this.ShowAnalysisInLegend;

			if (filter == null  || filter(this, nameof(ShowListDescriptionInLegend)))
				obj.ShowListDescriptionInLegend = this.ShowListDescriptionInLegend;

			if (filter == null  || filter(this, nameof(ShowLegend)))
				obj.ShowLegend = this.ShowLegend;

			if (filter == null  || filter(this, nameof(ShowLegendLabels)))
				obj.ShowLegendLabels = this.ShowLegendLabels;

			// BackgroundColor is copied here as a plain value, well before Background; the nested
			// copy at the end does not touch the target's BackgroundColor again.
			if (filter == null  || filter(this, nameof(BackgroundColor)))
				obj.BackgroundColor = this.BackgroundColor;

			if (filter == null  || filter(this, nameof(BorderColor)))
				obj.BorderColor = this.BorderColor;

			if (filter == null  || filter(this, nameof(BorderWidth)))
				obj.BorderWidth = this.BorderWidth;

			if (filter == null  || filter(this, nameof(BorderRounding)))
				obj.BorderRounding = this.BorderRounding;

			if (filter == null  || filter(this, nameof(LayoutMode)))
				obj.LayoutMode = this.LayoutMode;

			if (filter == null  || filter(this, nameof(Left)))
				obj.Left = this.Left;

			if (filter == null  || filter(this, nameof(Right)))
				obj.Right = this.Right;

			if (filter == null  || filter(this, nameof(Top)))
				obj.Top = this.Top;

			if (filter == null  || filter(this, nameof(Bottom)))
				obj.Bottom = this.Bottom;

			if (filter == null  || filter(this, nameof(Margin)))
				obj.Margin = this.Margin;

			if (filter == null  || filter(this, nameof(Spacing)))
				obj.Spacing = this.Spacing;

			if (filter == null  || filter(this, nameof(HorizontalFit)))
				obj.HorizontalFit = this.HorizontalFit;

			if (filter == null  || filter(this, nameof(VerticalFit)))
				obj.VerticalFit = this.VerticalFit;

			if (filter == null  || filter(this, nameof(Alignment)))
				obj.Alignment = this.Alignment;

			if (filter == null  || filter(this, nameof(IsReversed)))
				obj.IsReversed = this.IsReversed;

			if (filter == null  || filter(this, nameof(Distance)))
				obj.Distance = this.Distance;

			// SampleSize and SampleWidth are copied independently, so a filter may copy the height
			// without the NaN-capable width.
			if (filter == null  || filter(this, nameof(SampleSize)))
				obj.SampleSize = this.SampleSize;

			if (filter == null  || filter(this, nameof(SampleWidth)))
				obj.SampleWidth = this.SampleWidth;

			if (filter == null  || filter(this, nameof(HideForecast)))
				obj.HideForecast = this.HideForecast;

			// The Source strings are offered to the filter under their own names, separate from
			// the values they bind. A filter can therefore copy a value without its variable
			// binding, or the reverse.
			if (filter == null  || filter(this, nameof(LocationSource)))
				obj.LocationSource = this.LocationSource;

			if (filter == null  || filter(this, nameof(ShowAnalysisInLegendSource)))
				obj.ShowAnalysisInLegendSource = this.ShowAnalysisInLegendSource;

			if (filter == null  || filter(this, nameof(ShowListDescriptionInLegendSource)))
				obj.ShowListDescriptionInLegendSource = this.ShowListDescriptionInLegendSource;

			if (filter == null  || filter(this, nameof(ShowLegendSource)))
				obj.ShowLegendSource = this.ShowLegendSource;

			if (filter == null  || filter(this, nameof(ShowLegendLabelsSource)))
				obj.ShowLegendLabelsSource = this.ShowLegendLabelsSource;

			// BackgroundSource is copied with the other sources, while the Background value it
			// binds waits until the nested copy below.
			if (filter == null  || filter(this, nameof(BackgroundSource)))
				obj.BackgroundSource = this.BackgroundSource;

			if (filter == null  || filter(this, nameof(BorderColorSource)))
				obj.BorderColorSource = this.BorderColorSource;

			if (filter == null  || filter(this, nameof(BorderWidthSource)))
				obj.BorderWidthSource = this.BorderWidthSource;

			if (filter == null  || filter(this, nameof(BorderRoundingSource)))
				obj.BorderRoundingSource = this.BorderRoundingSource;

			if (filter == null  || filter(this, nameof(LayoutModeSource)))
				obj.LayoutModeSource = this.LayoutModeSource;

			if (filter == null  || filter(this, nameof(LeftSource)))
				obj.LeftSource = this.LeftSource;

			if (filter == null  || filter(this, nameof(RightSource)))
				obj.RightSource = this.RightSource;

			if (filter == null  || filter(this, nameof(TopSource)))
				obj.TopSource = this.TopSource;

			if (filter == null  || filter(this, nameof(BottomSource)))
				obj.BottomSource = this.BottomSource;

			if (filter == null  || filter(this, nameof(MarginSource)))
				obj.MarginSource = this.MarginSource;

			if (filter == null  || filter(this, nameof(SpacingSource)))
				obj.SpacingSource = this.SpacingSource;

			if (filter == null  || filter(this, nameof(HorizontalFitSource)))
				obj.HorizontalFitSource = this.HorizontalFitSource;

			if (filter == null  || filter(this, nameof(VerticalFitSource)))
				obj.VerticalFitSource = this.VerticalFitSource;

			if (filter == null  || filter(this, nameof(AlignmentSource)))
				obj.AlignmentSource = this.AlignmentSource;

			if (filter == null  || filter(this, nameof(IsReversedSource)))
				obj.IsReversedSource = this.IsReversedSource;

			if (filter == null  || filter(this, nameof(DistanceSource)))
				obj.DistanceSource = this.DistanceSource;

			if (filter == null  || filter(this, nameof(SampleSizeSource)))
				obj.SampleSizeSource = this.SampleSizeSource;

			if (filter == null  || filter(this, nameof(SampleWidthSource)))
				obj.SampleWidthSource = this.SampleWidthSource;

			if (filter == null  || filter(this, nameof(HideForecastSource)))
				obj.HideForecastSource = this.HideForecastSource;

			// Background is copied as a nested record rather than by assignment: the target gets
			// the object returned by the factory (or a new GradientColor when the factory returns
			// null), filled property by property from this instance's Background.
			if (filter == null  || filter(this, nameof(Background)))
			{
				var source = this.Background;

				// A null Background on this instance throws, but only when the filter lets
				// "Background" through; with the name filtered out, a null Background is never
				// inspected.
				if (source == null)
					throw new System.ArgumentException("Nested property 'Background' in source must not be null.");

				var destination = obj.Background;
				// recordFactory is used only on this path, so it must be non-null whenever
				// Background passes the filter. The factory receives the type, the property name
				// and the source object.
				destination = (GradientColor)recordFactory.Create(typeof(GradientColor), nameof(Background), source) ?? new GradientColor();

				if (destination == null)
					throw new System.InvalidOperationException("Could not create nested value for Background");

				// The same filter is handed to ApplyProperties2, so the nested copy is subject to
				// the caller's rules as well.
				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);

				// The target's Background is replaced only after the nested object has been
				// filled.
				obj.Background = destination;
			}

		}
		/// <summary>
		/// Resolves variable bindings by rewriting the store, not the object. For each Source key
		/// whose value begins with the variable prefix, it looks that name up in the variables. A
		/// missing variable clears the Source key. A found variable supplies a value that is
		/// converted to the target type when needed and written under the target's key. A Source
		/// key that is null or lacks the prefix is left alone.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			// Base-class bindings are resolved first, against the FontPropertiesBase type.
			ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase), __store, __variables, __converter);

			// Reads the raw binding name from the store. GetProperty is called with a null
			// fallback, so an absent key ends this block at once.
			string __sourceName = __store.GetProperty<string>("LocationSource", null);

			if (__sourceName != null) {

				// The match is ordinal and case-sensitive against the prefix "Variable" plus one
				// backslash. For example, a source of "Variable\Corner" is looked up, while
				// "variable\Corner" is ignored and its stored Location stays unchanged.
				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					// The whole source string, prefix included, is the dictionary key; the prefix
					// is not stripped before lookup.
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						// A binding to a variable that no longer exists is cleared in the store.
						// The Location value already stored stays, and the next load sets
						// LocationSource to null.
						__store.StoreProperty("LocationSource", null);
					} 
					else
					{
						// The variable is asked for its value as a LegendLocation. A null answer
						// leaves the stored Location untouched, just as a missing binding would.
						var __valueFromStyle = __source.ValueFromField(typeof(LegendLocation), null);

						if (__valueFromStyle != null)
						{
							// A value that is not already a LegendLocation, such as a string or an
							// integer from the variable, goes through the converter; only the
							// converted value is stored.
							if (!(__valueFromStyle is LegendLocation))
								__valueFromStyle = __converter.ChangeType(typeof(LegendLocation), __valueFromStyle);

							// The result goes into the store under "Location", where
							// LoadRecordFromStoreGenerated picks it up like any stored value.
							__store.StoreProperty("Location", __valueFromStyle);
						}
					}
				}
			}

			// Same steps for a bool target. A variable that yields the string "true" becomes true
			// through the converter before being stored under "ShowAnalysisInLegend".
			__sourceName = __store.GetProperty<string>("ShowAnalysisInLegendSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("ShowAnalysisInLegendSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("ShowAnalysisInLegend", __valueFromStyle);
						}
					}
				}
			}

			// A missing variable clears only ShowListDescriptionInLegendSource; each binding is
			// checked independently, so one stale name does not affect the others.
			__sourceName = __store.GetProperty<string>("ShowListDescriptionInLegendSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("ShowListDescriptionInLegendSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("ShowListDescriptionInLegend", __valueFromStyle);
						}
					}
				}
			}

			// ShowLegend follows the same bool pattern; the resolved value is stored under
			// "ShowLegend", not under the presentation-only ActualShowLegend, which this method
			// never touches.
			__sourceName = __store.GetProperty<string>("ShowLegendSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("ShowLegendSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("ShowLegend", __valueFromStyle);
						}
					}
				}
			}

			// The label flag resolves like the other bools; its stored default (false) is used
			// only when no variable value is found and the store lacks the key.
			__sourceName = __store.GetProperty<string>("ShowLegendLabelsSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("ShowLegendLabelsSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("ShowLegendLabels", __valueFromStyle);
						}
					}
				}
			}

			// Background needs extra work because it is nested and mirrored: after resolving a
			// GradientColor from the variable, the code updates three store keys,
			// "BackgroundColor", the nested "Background" store, and "Background" itself.
			__sourceName = __store.GetProperty<string>("BackgroundSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("BackgroundSource", null);
					} 
					else
					{
						// The variable is asked for a GradientColor, and anything else it returns
						// is converted to one before its StartColor is read.
						var __valueFromStyle = __source.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is ZallaRen.AnalyticsProperties.Analyses.GradientColor))
								__valueFromStyle = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), __valueFromStyle);

							// StartColor is taken as a boxed object so it can be compared with the
							// default below, whatever its runtime type.
							object __nested_value = ((ZallaRen.AnalyticsProperties.Analyses.GradientColor)__valueFromStyle).StartColor;

							if (__nested_value != null)
							{
								object __nested_default;

								// The same literal is used as the attribute default and as the
								// load fallbacks for Background and BackgroundColor.
								__nested_default = "#0C000000";

								// The string default is converted to the start color's runtime
								// type only when the two types differ and the conversion succeeds;
								// otherwise the default stays the original string for the
								// comparison below.
								if (__nested_default != null 
									&& !__nested_value.GetType().Equals(__nested_default.GetType())
									&& __converter.TryChangeType(__nested_value.GetType(), __nested_default, out object __converted))
								{
									__nested_default = __converted;
								}

								// A start color equal to the default is stored as null. For
								// example, a variable whose gradient starts at the default color
								// leaves "BackgroundColor" empty, and the load then falls back to
								// the default instead of a stored color.
								if (__nested_value.Equals(__nested_default))
									__nested_value = null;
							}

							// BackgroundColor is written before the nested store, so the mirror
							// key and the nested record both come from the same variable value.
							__store.StoreProperty("BackgroundColor", __nested_value);
							// The nested store is reused if it exists, and StoreRecord writes the
							// resolved gradient into it with the same converter.
							var __nested_store = __store.GetOrCreateNestedProperty("Background");
							__nested_store.StoreRecord(__valueFromStyle, __converter, null);
							// The parent key is then pointed at the nested store's own property
							// store, which is the form the load path reads back as a search tree.
							__store.StoreProperty("Background", __nested_store.ManuscriptPropertyStore);
						}
					}
				}
			}

			// Color bindings follow the flat pattern; a variable value such as a color name string
			// needs the converter to turn it into a Color before it is stored.
			__sourceName = __store.GetProperty<string>("BorderColorSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("BorderColorSource", null);
					} 
					else
					{
						// ValueFromField is given the full Color type so the variable can return a
						// Color directly, which skips the conversion step.
						var __valueFromStyle = __source.ValueFromField(typeof(System.Windows.Media.Color), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is System.Windows.Media.Color))
								__valueFromStyle = __converter.ChangeType(typeof(System.Windows.Media.Color), __valueFromStyle);

							__store.StoreProperty("BorderColor", __valueFromStyle);
						}
					}
				}
			}

			// Widths and positions are double; a variable returning an int such as 2 is converted
			// to 2.0 before being stored under "BorderWidth".
			__sourceName = __store.GetProperty<string>("BorderWidthSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("BorderWidthSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("BorderWidth", __valueFromStyle);
						}
					}
				}
			}

			// The rounding flag is resolved like the other bools and written under
			// "BorderRounding".
			__sourceName = __store.GetProperty<string>("BorderRoundingSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("BorderRoundingSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("BorderRounding", __valueFromStyle);
						}
					}
				}
			}

			// LayoutMode resolves through the LegendLayoutMode enum; non-enum values such as names
			// or numbers depend on the converter to map them.
			__sourceName = __store.GetProperty<string>("LayoutModeSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("LayoutModeSource", null);
					} 
					else
					{
						// The enum type passed here must match the property type, or the load
						// path's typed switch would fall through to another conversion.
						var __valueFromStyle = __source.ValueFromField(typeof(ZallaRen.Common.Enums.LegendLayoutMode), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is ZallaRen.Common.Enums.LegendLayoutMode))
								__valueFromStyle = __converter.ChangeType(typeof(ZallaRen.Common.Enums.LegendLayoutMode), __valueFromStyle);

							__store.StoreProperty("LayoutMode", __valueFromStyle);
						}
					}
				}
			}

			// Left, Right, Top and Bottom are four separate bindings; resolving one leaves the
			// others as they are in the store.
			__sourceName = __store.GetProperty<string>("LeftSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("LeftSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("Left", __valueFromStyle);
						}
					}
				}
			}

			// Right resolves like Left; a variable value of 0.25 would replace the stored 0.5
			// under "Right".
			__sourceName = __store.GetProperty<string>("RightSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("RightSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("Right", __valueFromStyle);
						}
					}
				}
			}

			// Top is resolved here with the same double conversion as the other edges.
			__sourceName = __store.GetProperty<string>("TopSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("TopSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("Top", __valueFromStyle);
						}
					}
				}
			}

			// Bottom is the last of the four position bindings and follows the same steps.
			__sourceName = __store.GetProperty<string>("BottomSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("BottomSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("Bottom", __valueFromStyle);
						}
					}
				}
			}

			// Margin and Spacing are independent double bindings; a missing Margin variable clears
			// only MarginSource.
			__sourceName = __store.GetProperty<string>("MarginSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("MarginSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("Margin", __valueFromStyle);
						}
					}
				}
			}

			// Spacing resolves the same way, written under "Spacing".
			__sourceName = __store.GetProperty<string>("SpacingSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("SpacingSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("Spacing", __valueFromStyle);
						}
					}
				}
			}

			// HorizontalFit and VerticalFit are resolved separately, so a document can bind one
			// and leave the other at its stored value.
			__sourceName = __store.GetProperty<string>("HorizontalFitSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("HorizontalFitSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("HorizontalFit", __valueFromStyle);
						}
					}
				}
			}

			// VerticalFit follows the same bool pattern and is stored under "VerticalFit".
			__sourceName = __store.GetProperty<string>("VerticalFitSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("VerticalFitSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("VerticalFit", __valueFromStyle);
						}
					}
				}
			}

			// Alignment resolves to the System.Windows HorizontalAlignment enum, converted when
			// the variable returns another form.
			__sourceName = __store.GetProperty<string>("AlignmentSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("AlignmentSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(System.Windows.HorizontalAlignment), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is System.Windows.HorizontalAlignment))
								__valueFromStyle = __converter.ChangeType(typeof(System.Windows.HorizontalAlignment), __valueFromStyle);

							__store.StoreProperty("Alignment", __valueFromStyle);
						}
					}
				}
			}

			// IsReversed follows the bool pattern and is stored under "IsReversed".
			__sourceName = __store.GetProperty<string>("IsReversedSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("IsReversedSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("IsReversed", __valueFromStyle);
						}
					}
				}
			}

			// Distance resolves as a double and is stored under "Distance".
			__sourceName = __store.GetProperty<string>("DistanceSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("DistanceSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("Distance", __valueFromStyle);
						}
					}
				}
			}

			// SampleSize is the only int binding; a variable returning 12.0 goes through the
			// converter to int before storage.
			__sourceName = __store.GetProperty<string>("SampleSizeSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("SampleSizeSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(int), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is int))
								__valueFromStyle = __converter.ChangeType(typeof(int), __valueFromStyle);

							__store.StoreProperty("SampleSize", __valueFromStyle);
						}
					}
				}
			}

			// SampleWidth resolves as a double; a variable returning NaN is stored as NaN, since
			// only a null result is skipped.
			__sourceName = __store.GetProperty<string>("SampleWidthSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("SampleWidthSource", null);
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(double), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is double))
								__valueFromStyle = __converter.ChangeType(typeof(double), __valueFromStyle);

							__store.StoreProperty("SampleWidth", __valueFromStyle);
						}
					}
				}
			}

			// HideForecast is the last binding resolved in this method.
			__sourceName = __store.GetProperty<string>("HideForecastSource", null);

			if (__sourceName != null) {

				if (__sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					DocumentVariable __source;
					bool __exists = __variables.TryGetValue(__sourceName, out __source);

					if (__exists == false)
					{
						__store.StoreProperty("HideForecastSource", null);
						// Since this is the last block, returning here changes nothing now. Any
						// block added after it, however, would be skipped whenever the
						// HideForecast variable is missing.
						return;
					} 
					else
					{
						var __valueFromStyle = __source.ValueFromField(typeof(bool), null);

						if (__valueFromStyle != null)
						{
							if (!(__valueFromStyle is bool))
								__valueFromStyle = __converter.ChangeType(typeof(bool), __valueFromStyle);

							__store.StoreProperty("HideForecast", __valueFromStyle);
						}
					}
				}
			}
		}

		/// <summary>
		/// A static constructor runs once, before the first instance is created or a static member
		/// is used, so the variable resolver is registered as soon as the type is first touched.
		/// </summary>
		static LegendProperties()
		{
			// Registration ties ApplyVariablesGenerated to LegendProperties inside
			// ManuscriptUtilities, which is the only route by which the private method is reached.
			AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<LegendProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Fills every manuscript property of this instance from the store. For each key, a stored
		/// value is used directly when it already has the property's type and is otherwise
		/// converted. A missing key falls back to the instance's IPropertyDefault when that
		/// interface reports a default, and otherwise to the hard-coded literal. Background is then
		/// rebuilt from its nested store and merged with BackgroundColor, the Source strings are
		/// loaded, and completion is signalled.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Base members are loaded first, so base state is already in place when legend
			// properties are set.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

			// GetPropertyObject returns the raw stored object, and null stands for an absent key.
			var __propertyValue = __store.GetPropertyObject("Location");

			if (__propertyValue != null)
			{
				// The type pattern avoids a conversion when the stored object is already a
				// LegendLocation. Anything else, such as a string from a serialized store, goes
				// through the converter.
				switch(__propertyValue)
				{
					case ZallaRen.AnalyticsProperties.Analyses.LegendLocation __value:
						Location = __value;
						break;
					default:
						Location = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LegendLocation>(__propertyValue);
						break;
				}
			}
			else
			{
				// The default check is made on the runtime object, so a type that implements
				// IPropertyDefault can supply per-instance defaults before the literal fallback
				// applies.
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Location"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Location");

					switch(__defaultValue)
					{
						// A null instance default leaves Location at whatever it already holds
						// (its initializer or an earlier load), rather than resetting it.
						case null:
							break;
						case ZallaRen.AnalyticsProperties.Analyses.LegendLocation __value:
							Location = __value;
							break;
						default:
							Location = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LegendLocation>(__defaultValue);
							break;
					}
				}
				else
				{
					// The literal fallback used when nothing else applies; it matches the field
					// initializer and the attribute Default.
					Location = ZallaRen.AnalyticsProperties.Analyses.LegendLocation.BottomLeft;
				}
			}

			__propertyValue = __store.GetPropertyObject("ShowAnalysisInLegend");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						ShowAnalysisInLegend = __value;
						break;
					default:
						ShowAnalysisInLegend = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("ShowAnalysisInLegend"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("ShowAnalysisInLegend");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							ShowAnalysisInLegend = __value;
							break;
						default:
							ShowAnalysisInLegend = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					// Falls back to true, matching the field and the attribute.
					ShowAnalysisInLegend = true;
				}
			}

			__propertyValue = __store.GetPropertyObject("ShowListDescriptionInLegend");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						ShowListDescriptionInLegend = __value;
						break;
					default:
						ShowListDescriptionInLegend = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("ShowListDescriptionInLegend"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("ShowListDescriptionInLegend");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							ShowListDescriptionInLegend = __value;
							break;
						default:
							ShowListDescriptionInLegend = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					// The description flag also falls back to true, the same default as the
					// analysis flag above.
					ShowListDescriptionInLegend = true;
				}
			}

			__propertyValue = __store.GetPropertyObject("ShowLegend");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						ShowLegend = __value;
						break;
					default:
						ShowLegend = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("ShowLegend"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("ShowLegend");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							ShowLegend = __value;
							break;
						default:
							ShowLegend = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					// ShowLegend falls back to true; ActualShowLegend is not loaded here at all.
					ShowLegend = true;
				}
			}

			__propertyValue = __store.GetPropertyObject("ShowLegendLabels");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						ShowLegendLabels = __value;
						break;
					default:
						ShowLegendLabels = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("ShowLegendLabels"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("ShowLegendLabels");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							ShowLegendLabels = __value;
							break;
						default:
							ShowLegendLabels = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					// Falls back to false, which is also the value of the uninitialized field.
					ShowLegendLabels = false;
				}
			}

			// BackgroundColor is loaded here as a flat property, and the same store key is read
			// again below when Background is rebuilt.
			__propertyValue = __store.GetPropertyObject("BackgroundColor");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case System.Windows.Media.Color __value:
						BackgroundColor = __value;
						break;
					default:
						BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("BackgroundColor"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("BackgroundColor");

					switch(__defaultValue)
					{
						case null:
							break;
						case System.Windows.Media.Color __value:
							BackgroundColor = __value;
							break;
						default:
							BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue);
							break;
					}
				}
				else
				{
					// The fallback color is produced by converting the string literal, so a
					// converter that cannot parse it would fail here instead of at construction.
					BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>("#0C000000");
				}
			}

			__propertyValue = __store.GetPropertyObject("BorderColor");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case System.Windows.Media.Color __value:
						BorderColor = __value;
						break;
					default:
						BorderColor = __converter.ChangeType<System.Windows.Media.Color>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("BorderColor"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("BorderColor");

					switch(__defaultValue)
					{
						case null:
							break;
						case System.Windows.Media.Color __value:
							BorderColor = __value;
							break;
						default:
							BorderColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValue);
							break;
					}
				}
				else
				{
					// Converts the named color string through the converter, unlike the field
					// initializer, which uses the Colors constant.
					BorderColor = __converter.ChangeType<System.Windows.Media.Color>("LightBlue");
				}
			}

			__propertyValue = __store.GetPropertyObject("BorderWidth");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						BorderWidth = __value;
						break;
					default:
						BorderWidth = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("BorderWidth"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("BorderWidth");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							BorderWidth = __value;
							break;
						default:
							BorderWidth = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					// The border width falls back to 1.0, the same as the field initializer.
					BorderWidth = 1.0;
				}
			}

			__propertyValue = __store.GetPropertyObject("BorderRounding");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						BorderRounding = __value;
						break;
					default:
						BorderRounding = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("BorderRounding"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("BorderRounding");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							BorderRounding = __value;
							break;
						default:
							BorderRounding = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					BorderRounding = true;
				}
			}

			__propertyValue = __store.GetPropertyObject("LayoutMode");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case ZallaRen.Common.Enums.LegendLayoutMode __value:
						LayoutMode = __value;
						break;
					default:
						LayoutMode = __converter.ChangeType<ZallaRen.Common.Enums.LegendLayoutMode>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("LayoutMode"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("LayoutMode");

					switch(__defaultValue)
					{
						case null:
							break;
						case ZallaRen.Common.Enums.LegendLayoutMode __value:
							LayoutMode = __value;
							break;
						default:
							LayoutMode = __converter.ChangeType<ZallaRen.Common.Enums.LegendLayoutMode>(__defaultValue);
							break;
					}
				}
				else
				{
					// The layout fallback names Simple explicitly instead of relying on the
					// uninitialized field's zero value.
					LayoutMode = ZallaRen.Common.Enums.LegendLayoutMode.Simple;
				}
			}

			__propertyValue = __store.GetPropertyObject("Left");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						Left = __value;
						break;
					default:
						Left = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Left"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Left");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							Left = __value;
							break;
						default:
							Left = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					// Left and Top fall back to 0.0, while Right and Bottom fall back to 0.5.
					Left = 0.0;
				}
			}

			__propertyValue = __store.GetPropertyObject("Right");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						Right = __value;
						break;
					default:
						Right = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Right"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Right");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							Right = __value;
							break;
						default:
							Right = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					Right = 0.5;
				}
			}

			__propertyValue = __store.GetPropertyObject("Top");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						Top = __value;
						break;
					default:
						Top = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Top"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Top");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							Top = __value;
							break;
						default:
							Top = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					Top = 0.0;
				}
			}

			__propertyValue = __store.GetPropertyObject("Bottom");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						Bottom = __value;
						break;
					default:
						Bottom = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Bottom"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Bottom");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							Bottom = __value;
							break;
						default:
							Bottom = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					// Bottom's fallback of 0.5 matches Right's and the field initializer.
					Bottom = 0.5;
				}
			}

			__propertyValue = __store.GetPropertyObject("Margin");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						Margin = __value;
						break;
					default:
						Margin = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Margin"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Margin");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							Margin = __value;
							break;
						default:
							Margin = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					// Margin and Spacing both fall back to 4.0.
					Margin = 4.0;
				}
			}

			__propertyValue = __store.GetPropertyObject("Spacing");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						Spacing = __value;
						break;
					default:
						Spacing = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Spacing"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Spacing");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							Spacing = __value;
							break;
						default:
							Spacing = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					Spacing = 4.0;
				}
			}

			__propertyValue = __store.GetPropertyObject("HorizontalFit");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						HorizontalFit = __value;
						break;
					default:
						HorizontalFit = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("HorizontalFit"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("HorizontalFit");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							HorizontalFit = __value;
							break;
						default:
							HorizontalFit = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					// HorizontalFit falls back to false and VerticalFit to true, as their fields
					// do.
					HorizontalFit = false;
				}
			}

			__propertyValue = __store.GetPropertyObject("VerticalFit");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						VerticalFit = __value;
						break;
					default:
						VerticalFit = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("VerticalFit"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("VerticalFit");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							VerticalFit = __value;
							break;
						default:
							VerticalFit = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					VerticalFit = true;
				}
			}

			__propertyValue = __store.GetPropertyObject("Alignment");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case System.Windows.HorizontalAlignment __value:
						Alignment = __value;
						break;
					default:
						Alignment = __converter.ChangeType<System.Windows.HorizontalAlignment>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Alignment"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Alignment");

					switch(__defaultValue)
					{
						case null:
							break;
						case System.Windows.HorizontalAlignment __value:
							Alignment = __value;
							break;
						default:
							Alignment = __converter.ChangeType<System.Windows.HorizontalAlignment>(__defaultValue);
							break;
					}
				}
				else
				{
					// Stretch is the alignment fallback, matching the field initializer.
					Alignment = System.Windows.HorizontalAlignment.Stretch;
				}
			}

			__propertyValue = __store.GetPropertyObject("IsReversed");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						IsReversed = __value;
						break;
					default:
						IsReversed = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("IsReversed"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("IsReversed");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							IsReversed = __value;
							break;
						default:
							IsReversed = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					IsReversed = false;
				}
			}

			__propertyValue = __store.GetPropertyObject("Distance");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						Distance = __value;
						break;
					default:
						Distance = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Distance"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Distance");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							Distance = __value;
							break;
						default:
							Distance = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					Distance = 10.0;
				}
			}

			__propertyValue = __store.GetPropertyObject("SampleSize");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case int __value:
						SampleSize = __value;
						break;
					default:
						// A stored value that is not an int, such as a long or a string, is
						// converted to int; values that do not fit depend on the converter's
						// behavior.
						SampleSize = __converter.ChangeType<int>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("SampleSize"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("SampleSize");

					switch(__defaultValue)
					{
						case null:
							break;
						case int __value:
							SampleSize = __value;
							break;
						default:
							SampleSize = __converter.ChangeType<int>(__defaultValue);
							break;
					}
				}
				else
				{
					SampleSize = 10;
				}
			}

			__propertyValue = __store.GetPropertyObject("SampleWidth");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case double __value:
						SampleWidth = __value;
						break;
					default:
						SampleWidth = __converter.ChangeType<double>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("SampleWidth"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("SampleWidth");

					switch(__defaultValue)
					{
						case null:
							break;
						case double __value:
							SampleWidth = __value;
							break;
						default:
							SampleWidth = __converter.ChangeType<double>(__defaultValue);
							break;
					}
				}
				else
				{
					// The width falls back to NaN, not 0, so after a load from an empty store
					// SampleWidth still compares unequal to itself.
					SampleWidth = double.NaN;
				}
			}

			__propertyValue = __store.GetPropertyObject("HideForecast");

			if (__propertyValue != null)
			{
				switch(__propertyValue)
				{
					case bool __value:
						HideForecast = __value;
						break;
					default:
						HideForecast = __converter.ChangeType<bool>(__propertyValue);
						break;
				}
			}
			else
			{
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("HideForecast"))
				{
					var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("HideForecast");

					switch(__defaultValue)
					{
						case null:
							break;
						case bool __value:
							HideForecast = __value;
							break;
						default:
							HideForecast = __converter.ChangeType<bool>(__defaultValue);
							break;
					}
				}
				else
				{
					// HideForecast is the last flat value loaded before the nested Background.
					HideForecast = false;
				}
			}

			// The nested Background is expected as an ImmutableSearchTree of names to values. The
			// "as" cast turns both a missing key and an entry of any other type into null, so both
			// take the default path.
			var __store_nested_value1 = __store.GetPropertyObject("Background") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
			// value1 stays null when no default applies, and then Background is left unchanged
			// below.
			ZallaRen.AnalyticsProperties.Analyses.GradientColor value1 = null;

			if (__store_nested_value1 == null)
			{
				// With no nested record stored, an instance default is tried first. A
				// GradientColor default is used as is, any other non-null default is converted,
				// and a null default leaves value1 null.
				if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Background"))
				{
					var _defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Background");

					if (_defaultValue is ZallaRen.AnalyticsProperties.Analyses.GradientColor _value)
					{
						value1 = _value;
					} 
					else if (_defaultValue != null)
					{
						value1 = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(_defaultValue);
					}
				}
				else
				{
					// With no instance default, a GradientColor is produced by converting the
					// string literal, the same literal used for BackgroundColor.
					value1 = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("#0C000000");
				}
			}
			else
			{
				// The stored tree is wrapped under the name "Background" and handed to the
				// factory, which decides the concrete GradientColor instance.
				var __properties = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Background", __store_nested_value1);
				value1 = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "Background", __properties);
				// LoadRecord fills the new instance from the wrapped tree only when the factory
				// returned one; a null result leaves value1 null and skips the legacy merge.
				if (value1 != null)
					__properties.LoadRecord(value1, __converter, __factory);
			}

			// The flat color is folded into the gradient. This merge runs whenever a gradient
			// exists, whether it came from the store, an instance default or the literal fallback.
			if (value1 != null)
			{
				// The color is read again from the store rather than from the BackgroundColor
				// property set above, with the same default order: instance default first, then
				// the literal.
				var __value2 = __store.GetPropertyObject("BackgroundColor");

				if (__value2 == null)
				{
					if (this is ZallaRen.AnalyticsProperties.IPropertyDefault && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("BackgroundColor"))
					{
						// An instance default of null here skips ApplyLegacy, leaving the gradient
						// as built.
						__value2 = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("BackgroundColor");
					}
					else
					{
						__value2 = "#0C000000";
					}
				}

				Color __value1;

				if (__value2 != null)
				{
					switch (__value2)
					{
						case System.Windows.Media.Color _value:
							__value1 = _value;
							break;
						default:
							// Non-Color values, including the fallback string, are converted to
							// Color before the merge.
							__value1 = __converter.ChangeType<System.Windows.Media.Color>(__value2);
							break;
					}

					// ApplyLegacy returns the gradient to use, which replaces value1; the returned
					// object may be a different instance from the one passed in.
					value1 = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(__value1, value1);
				}
			}

			// Background is assigned only when a gradient was obtained; otherwise it keeps its
			// previous value.
			if (value1 != null)
				Background = value1;

			// The Source strings follow a simpler rule than the values: a missing key sets the
			// binding to null, with no default lookup, so loading a store without a binding always
			// clears it.
			var __propertyObject = __store.GetPropertyObject("LocationSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						LocationSource = value;
						break;
					default:
						// A non-string stored object is turned into its string form through the
						// converter.
						LocationSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				LocationSource = null;
			}

			__propertyObject = __store.GetPropertyObject("ShowAnalysisInLegendSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						ShowAnalysisInLegendSource = value;
						break;
					default:
						ShowAnalysisInLegendSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				ShowAnalysisInLegendSource = null;
			}

			__propertyObject = __store.GetPropertyObject("ShowListDescriptionInLegendSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						ShowListDescriptionInLegendSource = value;
						break;
					default:
						ShowListDescriptionInLegendSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				ShowListDescriptionInLegendSource = null;
			}

			__propertyObject = __store.GetPropertyObject("ShowLegendSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						ShowLegendSource = value;
						break;
					default:
						ShowLegendSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				ShowLegendSource = null;
			}

			__propertyObject = __store.GetPropertyObject("ShowLegendLabelsSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						ShowLegendLabelsSource = value;
						break;
					default:
						ShowLegendLabelsSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				ShowLegendLabelsSource = null;
			}

			// The BorderColor binding is loaded like the others; BackgroundColor has no binding of
			// its own to load.
			__propertyObject = __store.GetPropertyObject("BorderColorSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						BorderColorSource = value;
						break;
					default:
						BorderColorSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				BorderColorSource = null;
			}

			__propertyObject = __store.GetPropertyObject("BorderWidthSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						BorderWidthSource = value;
						break;
					default:
						BorderWidthSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				BorderWidthSource = null;
			}

			__propertyObject = __store.GetPropertyObject("BorderRoundingSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						BorderRoundingSource = value;
						break;
					default:
						BorderRoundingSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				BorderRoundingSource = null;
			}

			__propertyObject = __store.GetPropertyObject("LayoutModeSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						LayoutModeSource = value;
						break;
					default:
						LayoutModeSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				LayoutModeSource = null;
			}

			// The four edge bindings are loaded independently, so a store may bind Left and leave
			// Right unbound.
			__propertyObject = __store.GetPropertyObject("LeftSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						LeftSource = value;
						break;
					default:
						LeftSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				LeftSource = null;
			}

			__propertyObject = __store.GetPropertyObject("RightSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						RightSource = value;
						break;
					default:
						RightSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				RightSource = null;
			}

			__propertyObject = __store.GetPropertyObject("TopSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						TopSource = value;
						break;
					default:
						TopSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				TopSource = null;
			}

			__propertyObject = __store.GetPropertyObject("BottomSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						BottomSource = value;
						break;
					default:
						BottomSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				BottomSource = null;
			}

			__propertyObject = __store.GetPropertyObject("MarginSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						MarginSource = value;
						break;
					default:
						MarginSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				MarginSource = null;
			}

			__propertyObject = __store.GetPropertyObject("SpacingSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						SpacingSource = value;
						break;
					default:
						SpacingSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				SpacingSource = null;
			}

			__propertyObject = __store.GetPropertyObject("HorizontalFitSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						HorizontalFitSource = value;
						break;
					default:
						HorizontalFitSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				HorizontalFitSource = null;
			}

			__propertyObject = __store.GetPropertyObject("VerticalFitSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						VerticalFitSource = value;
						break;
					default:
						VerticalFitSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				VerticalFitSource = null;
			}

			__propertyObject = __store.GetPropertyObject("AlignmentSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						AlignmentSource = value;
						break;
					default:
						AlignmentSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				AlignmentSource = null;
			}

			__propertyObject = __store.GetPropertyObject("IsReversedSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						IsReversedSource = value;
						break;
					default:
						IsReversedSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				IsReversedSource = null;
			}

			__propertyObject = __store.GetPropertyObject("DistanceSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						DistanceSource = value;
						break;
					default:
						DistanceSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				DistanceSource = null;
			}

			// The SampleSize binding is a string like the others, even though the value it binds
			// is an int.
			__propertyObject = __store.GetPropertyObject("SampleSizeSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						SampleSizeSource = value;
						break;
					default:
						SampleSizeSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				SampleSizeSource = null;
			}

			__propertyObject = __store.GetPropertyObject("SampleWidthSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						SampleWidthSource = value;
						break;
					default:
						SampleWidthSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				SampleWidthSource = null;
			}

			__propertyObject = __store.GetPropertyObject("HideForecastSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						HideForecastSource = value;
						break;
					default:
						HideForecastSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				HideForecastSource = null;
			}

			// BackgroundSource is loaded last of the bindings, after HideForecastSource, although
			// it is declared earlier; the order does not matter because each binding is set
			// independently. After this block, an instance that implements
			// IManuscriptPropertiesState is told that loading has finished.
			__propertyObject = __store.GetPropertyObject("BackgroundSource");

			if (__propertyObject != null)
			{
				switch (__propertyObject)
				{
					case string value:
						BackgroundSource = value;
						break;
					default:
						BackgroundSource = __converter.ChangeType<string>(__propertyObject);
						break;
				}
			}
			else
			{
				BackgroundSource = null;
			}

			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
		/// <summary>
		/// Backing field for a presentation-only flag. The store load and variable resolution never
		/// set it; ApplyTo is the only method here that copies it between instances.
		/// </summary>
		private bool m_actualShowLegend;
		[PresentationProperty] public bool ActualShowLegend { get => m_actualShowLegend; set => UpdateProperty(ref m_actualShowLegend, value); }

		/// <summary>
		/// The expression context is excluded from JSON by JsonIgnore and is also absent from the
		/// store load; only ApplyTo transfers it.
		/// </summary>
		private ZallaRen.AnalyticsProperties.IExpressionContextData m_expressionContext;
		[PresentationProperty] 
		[JsonIgnore] public ZallaRen.AnalyticsProperties.IExpressionContextData ExpressionContext { get => m_expressionContext; set => UpdateProperty(ref m_expressionContext, value); }

		/// <summary>
		/// These backing fields have no initializers and start at their type defaults: false, 0.0
		/// and the enum's zero value.
		/// </summary>
		private bool m_showLegendLabels;
		private LegendLayoutMode m_layoutMode;
		private double m_left;
		private double m_top;
		private bool m_horizontalFit;
		private bool m_isReversed;
		private bool m_hideForecast;
		/// <summary>
		/// Source fields start as null, which the variable resolver treats as "not bound" and
		/// skips.
		/// </summary>
		private string m_locationSource;
		private string m_showAnalysisInLegendSource;
		private string m_showListDescriptionInLegendSource;
		private string m_showLegendSource;
		private string m_showLegendLabelsSource;
		private string m_backgroundSource;
		private string m_borderColorSource;
		private string m_borderWidthSource;
		private string m_borderRoundingSource;
		private string m_layoutModeSource;
		private string m_leftSource;
		private string m_rightSource;
		private string m_topSource;
		private string m_bottomSource;
		private string m_marginSource;
		private string m_spacingSource;
		private string m_horizontalFitSource;
		private string m_verticalFitSource;
		private string m_alignmentSource;
		private string m_isReversedSource;
		private string m_distanceSource;
		private string m_sampleSizeSource;
		private string m_sampleWidthSource;
		private string m_hideForecastSource;
		/// <summary>
		/// Each binding names its single target in VariableTargets and is flagged IsSource. Its
		/// setter goes through SetProperty, while the value properties use UpdateProperty, so new
		/// bindings should keep that split.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Location) } )] public string LocationSource { get => m_locationSource; set => SetProperty(ref m_locationSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowAnalysisInLegend) } )] public string ShowAnalysisInLegendSource { get => m_showAnalysisInLegendSource; set => SetProperty(ref m_showAnalysisInLegendSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowListDescriptionInLegend) } )] public string ShowListDescriptionInLegendSource { get => m_showListDescriptionInLegendSource; set => SetProperty(ref m_showListDescriptionInLegendSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowLegend) } )] public string ShowLegendSource { get => m_showLegendSource; set => SetProperty(ref m_showLegendSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowLegendLabels) } )] public string ShowLegendLabelsSource { get => m_showLegendLabelsSource; set => SetProperty(ref m_showLegendLabelsSource, value); }
		/// <summary>
		/// BackgroundSource targets the nested Background, which is why its variable resolution
		/// also rewrites BackgroundColor and the nested store.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Background) } )] public string BackgroundSource { get => m_backgroundSource; set => SetProperty(ref m_backgroundSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderColor) } )] public string BorderColorSource { get => m_borderColorSource; set => SetProperty(ref m_borderColorSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderWidth) } )] public string BorderWidthSource { get => m_borderWidthSource; set => SetProperty(ref m_borderWidthSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderRounding) } )] public string BorderRoundingSource { get => m_borderRoundingSource; set => SetProperty(ref m_borderRoundingSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LayoutMode) } )] public string LayoutModeSource { get => m_layoutModeSource; set => SetProperty(ref m_layoutModeSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Left) } )] public string LeftSource { get => m_leftSource; set => SetProperty(ref m_leftSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Right) } )] public string RightSource { get => m_rightSource; set => SetProperty(ref m_rightSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Top) } )] public string TopSource { get => m_topSource; set => SetProperty(ref m_topSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Bottom) } )] public string BottomSource { get => m_bottomSource; set => SetProperty(ref m_bottomSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Margin) } )] public string MarginSource { get => m_marginSource; set => SetProperty(ref m_marginSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Spacing) } )] public string SpacingSource { get => m_spacingSource; set => SetProperty(ref m_spacingSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(HorizontalFit) } )] public string HorizontalFitSource { get => m_horizontalFitSource; set => SetProperty(ref m_horizontalFitSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(VerticalFit) } )] public string VerticalFitSource { get => m_verticalFitSource; set => SetProperty(ref m_verticalFitSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Alignment) } )] public string AlignmentSource { get => m_alignmentSource; set => SetProperty(ref m_alignmentSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsReversed) } )] public string IsReversedSource { get => m_isReversedSource; set => SetProperty(ref m_isReversedSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Distance) } )] public string DistanceSource { get => m_distanceSource; set => SetProperty(ref m_distanceSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SampleSize) } )] public string SampleSizeSource { get => m_sampleSizeSource; set => SetProperty(ref m_sampleSizeSource, value); }
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SampleWidth) } )] public string SampleWidthSource { get => m_sampleWidthSource; set => SetProperty(ref m_sampleWidthSource, value); }
		/// <summary>
		/// HideForecastSource is the binding whose missing-variable branch returns early in
		/// ApplyVariablesGenerated.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(HideForecast) } )] public string HideForecastSource { get => m_hideForecastSource; set => SetProperty(ref m_hideForecastSource, value); }
	}
}
