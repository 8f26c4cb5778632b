/*
 * Holds a pie slice's fill color and forecast color, plus a source string for each that can tie
 * the color to a document variable. The defaults come from the slice index: the index picks one of
 * seven template colors, and the forecast color is a half-transparent version of it. ApplyTo
 * copies the source strings and builds a new nested GradientColor for the target through the
 * record factory. The registered static hook resolves "Variable\" sources against the document's
 * variables and writes the result into the property store. LoadRecordFromStoreGenerated rebuilds
 * both colors from nested store trees or from defaults, then loads the source strings, then
 * signals completion.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.PieChart {

	[global::ZallaRen.AnalyticsProperties.ManuscriptGenerator]
	[CLSCompliant(false)]
	public class SliceTemplateProperties : ZallaRen.AnalyticsProperties.PropertyChangedBase, ZallaRen.AnalyticsProperties.IPropertyDefault, ISliceTemplate, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.PieChart.SliceTemplateProperties>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, ZallaRen.AnalyticsProperties.IGeneratedLoadRecord {

		#region Property implementations

		private string m_gradientColorSource;
		/// <summary>
		/// VariableTargets ties this source to GradientColor. ApplyVariablesGenerated resolves it
		/// only when the string starts with "Variable\".
		/// </summary>
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "GradientColor" })]
		public string GradientColorSource {
			get => m_gradientColorSource; 
			set => SetProperty(ref m_gradientColorSource, value, nameof(GradientColorSource));
		}

		private string m_forecastGradientColorSource;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastGradientColor" })]
		public string ForecastGradientColorSource {
			get => m_forecastGradientColorSource; 
			set => SetProperty(ref m_forecastGradientColorSource, value, nameof(ForecastGradientColorSource));
		}

		#endregion

		#pragma warning restore 1591

		/// <summary>
		/// The index is set only by the index constructor. The parameterless constructor leaves it
		/// at 0, so defaults then use the first template color.
		/// </summary>
		private readonly int m_index;

		/// <summary>
		/// The attribute tells System.Text.Json to use this constructor when deserializing.
		/// </summary>
		[System.Text.Json.Serialization.JsonConstructor]
		public SliceTemplateProperties() {
		}

		public SliceTemplateProperties(int index) {
			m_index = index;
		}

		[global::ZallaRen.AnalyticsProperties.ManuscriptNestedProperty(IsStyle = true, TreatAsValueType = true, Default = "White")]
		public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor GradientColor {
			get => m_gradientColor; 
			set => UpdateProperty(ref m_gradientColor, value, nameof(GradientColor));
		}
		/// <summary>
		/// The field starts as a new GradientColor rather than null, so the getter returns an
		/// object before any load or assignment.
		/// </summary>
		private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_gradientColor = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(default);

		[global::ZallaRen.AnalyticsProperties.ManuscriptNestedProperty(IsStyle = true, TreatAsValueType = true, Default = "White")]
		public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor ForecastGradientColor {
			get => m_forecastGradientColor; 
			set => UpdateProperty(ref m_forecastGradientColor, value, nameof(ForecastGradientColor));
		}
		private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_forecastGradientColor = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(default);

		#pragma warning disable 1591

		/// <summary>
		/// Only the two colors report defaults. The source strings report none, so the loader sets
		/// them to null when they are absent from the store.
		/// </summary>
		public bool HasDefaultValue(string propertyName) {
			switch (propertyName) {
				case "GradientColor":
				case "ForecastGradientColor":
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Defaults are computed on each call from the current index rather than cached. Any name
		/// other than the two colors throws.
		/// </summary>
		public object GetDefaultValue(string propertyName) {
			switch (propertyName) {
				case "GradientColor":
					return new GradientColor(GetTemplateColor());
				case "ForecastGradientColor":
					// The forecast default uses the same template color as the fill, passed
					// through MakeHalfTransparent.
					return new GradientColor(ColorUtilities.MakeHalfTransparent(GetTemplateColor()));
				default:
					throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "No default.");
			}
		}

		private System.Windows.Media.Color GetTemplateColor()
		{
			// Index 9 gives 9 % 8 = 1, which is TemplateColor2. Index 7 reaches the default case
			// and gives Black. In C# a negative index keeps its sign, so -1 % 8 = -1, which also
			// gives Black.
			switch (m_index % 8) {
				case 0: return ColorUtilities.TemplateColor1;
				case 1: return ColorUtilities.TemplateColor2;
				case 2: return ColorUtilities.TemplateColor3;
				case 3: return ColorUtilities.TemplateColor4;
				case 4: return ColorUtilities.TemplateColor5;
				case 5: return ColorUtilities.TemplateColor6;
				case 6: return ColorUtilities.TemplateColor7;
				default: return System.Windows.Media.Colors.Black;
			}
		}

		static SliceTemplateProperties() {
			ManuscriptUtilities.RegisterApplyVariables<SliceTemplateProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// The cast throws InvalidCastException for a non-null object of another type. A null
		/// target passes the cast and is then rejected by ApplyTo.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) {
			ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.PieChart.SliceTemplateProperties) target, recordFactory, filter);
		}

		public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.SliceTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
			if (target== null) throw new ArgumentNullException(nameof(target));

			// The filter is asked per property with this object and the name, and a null filter
			// copies everything.
			if (filter == null || filter(this,"GradientColorSource"))
				target.GradientColorSource = GradientColorSource;
			if (filter == null || filter(this,"ForecastGradientColorSource"))
				target.ForecastGradientColorSource = ForecastGradientColorSource;
			// The target receives a new instance rather than the source's reference. The factory
			// is given the type, property name and source, a null result falls back to new
			// GradientColor(), and ApplyProperties2 then copies the nested values with the same
			// filter.
			if (filter == null || filter(this, nameof(GradientColor))) {
				var source = GradientColor; if (source == null) throw new ArgumentException("Nested property 'GradientColor' in source must not be null.");
				var value = (GradientColor)recordFactory.Create(typeof(GradientColor), nameof(GradientColor), source) ?? new GradientColor();
				if (value == null) throw new InvalidOperationException("Could not create nested value for GradientColor");
				ManuscriptUtilities.ApplyProperties2(source, value, recordFactory, filter);
				target.GradientColor = value;
			}
			if (filter == null || filter(this, nameof(ForecastGradientColor))) {
				var source = ForecastGradientColor; if (source == null) throw new ArgumentException("Nested property 'ForecastGradientColor' in source must not be null.");
				var value = (GradientColor)recordFactory.Create(typeof(GradientColor), nameof(ForecastGradientColor), source) ?? new GradientColor();
				if (value == null) throw new InvalidOperationException("Could not create nested value for ForecastGradientColor");
				ManuscriptUtilities.ApplyProperties2(source, value, recordFactory, filter);
				target.ForecastGradientColor = value;
			}
		}
		
		/// <summary>
		/// Works on the property store rather than on an instance. The resolved colors reach the
		/// object only when the store is later loaded.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
			{
				var variableName = __store.GetProperty<string>("GradientColorSource");
				// Null source names, and names without the "Variable\" prefix, leave the store
				// untouched.
				if (variableName!= null && variableName.StartsWith("Variable\\", StringComparison.Ordinal)) {
					if (!__variables.TryGetValue(variableName, out var variable)) {
						// If the named variable is not in the dictionary, the source is cleared in
						// the store, so later loads see no source.
						__store.StoreProperty("GradientColorSource", null);
					} else {
						// A variable value that is not already a GradientColor goes through the
						// converter. A null value leaves the stored color as it was.
						var value = variable.ValueFromField(typeof(GradientColor), null);
						if (value != null) {
							if (!(value is GradientColor)) {
								value = __converter.ChangeType(typeof(GradientColor), value);
							}
							// The nested store for the color is fetched or created, filled from
							// the resolved value, and then stored back under the color's key.
							var nested = __store.GetOrCreateNestedProperty("GradientColor");
							nested.StoreRecord(value, __converter);
							__store.StoreProperty("GradientColor", nested.ManuscriptPropertyStore);
						}
					}
				}
			}
			{
				var variableName = __store.GetProperty<string>("ForecastGradientColorSource");
				if (variableName!= null && variableName.StartsWith("Variable\\", StringComparison.Ordinal)) {
					if (!__variables.TryGetValue(variableName, out var variable)) {
						__store.StoreProperty("ForecastGradientColorSource", null);
					} else {
						var value = variable.ValueFromField(typeof(GradientColor), null);
						if (value != null) {
							if (!(value is GradientColor)) {
								value = __converter.ChangeType(typeof(GradientColor), value);
							}
							var nested = __store.GetOrCreateNestedProperty("ForecastGradientColor");
							nested.StoreRecord(value, __converter);
							__store.StoreProperty("ForecastGradientColor", nested.ManuscriptPropertyStore);
						}
					}
				}
			}
		}
		/// <summary>
		/// The interface method forwards to the protected virtual method so subclasses can extend
		/// the load.
		/// </summary>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			{
				// The nested color must be stored as an ImmutableSearchTree. Any other stored type
				// turns into null through "as" and is handled like a missing entry.
				var storeValue = __store.GetPropertyObject("GradientColor") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>; GradientColor value = null;
				if (storeValue == null) {
					if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pdef && pdef.HasDefaultValue("GradientColor")) {
						var defaultValue = pdef.GetDefaultValue("GradientColor");
						if (defaultValue is GradientColor g) {
							value = g;
						} else if (defaultValue != null) {
							value = __converter.ChangeType<GradientColor>(defaultValue);
						}
					} else {
						// Converting "White" matches the attribute's Default and is reached only
						// when no default is reported for the name.
						value = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>("White");
					}
				} else {
					// The tree is wrapped in AnalysisChannelProperties named for the property. The
					// factory creates the instance, and LoadRecord fills it only when creation
					// succeeded.
					var nested = new AnalysisChannelProperties("GradientColor", storeValue);
					value = (GradientColor) __factory.Create(typeof(GradientColor), "GradientColor", nested);
					if (value != null)
						nested.LoadRecord(value, __converter, __factory);
				}
				// If no value was produced, the current color stays in place.
				if (value != null)
					GradientColor = value;
			}
			{
				// Same load order for the forecast color: nested tree, then reported default, then
				// "White".
				var storeValue = __store.GetPropertyObject("ForecastGradientColor") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>; GradientColor value = null;
				if (storeValue == null) {
					if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pdef && pdef.HasDefaultValue("ForecastGradientColor")) {
						var defaultValue = pdef.GetDefaultValue("ForecastGradientColor");
						if (defaultValue is GradientColor g) {
							value = g;
						} else if (defaultValue != null) {
							value = __converter.ChangeType<GradientColor>(defaultValue);
						}
					} else {
						value = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>("White");
					}
				} else {
					var nested = new AnalysisChannelProperties("ForecastGradientColor", storeValue);
					value = (GradientColor) __factory.Create(typeof(GradientColor), "ForecastGradientColor", nested);
					if (value != null)
						nested.LoadRecord(value, __converter, __factory);
				}
				if (value != null)
					ForecastGradientColor = value;
			}
			{
				// The source strings load after both colors. A non-string value is converted, and
				// an absent entry resets the source to null.
				var obj = __store.GetPropertyObject("GradientColorSource");
				if (obj != null) {
					if (obj is string str) {
						GradientColorSource = str;
					} else {
						GradientColorSource = __converter.ChangeType<string>(obj);
					}
				} else {
					GradientColorSource = null;
				}
			}
			{
				// Same rule for the forecast source. It is the last property set before the
				// completion signal below.
				var obj = __store.GetPropertyObject("ForecastGradientColorSource");
				if (obj != null) {
					if (obj is string str) {
						ForecastGradientColorSource = str;
					} else {
						ForecastGradientColorSource = __converter.ChangeType<string>(obj);
					}
				} else {
					ForecastGradientColorSource = null;
				}
			}
			(this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
#pragma warning restore 1591
