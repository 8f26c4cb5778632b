/*
 * Holds the pie-chart template settings and moves them between three places: another instance
 * through ApplyTo, a property store through LoadRecordFromStoreGenerated, and document variables
 * through ApplyVariablesGenerated, which the static constructor registers. The settings are a
 * start angle and a fixed radius, each with an on/off flag, plus nested slice defaults. Each
 * scalar has a companion "...Source" string. When that string starts with "Variable\\", the
 * variable pass overwrites the scalar's value inside the store. Because the variable pass only
 * rewrites the store, resolved values reach the properties only when the store is loaded
 * afterwards. Base-class settings are handled first in every path, then this class's own.
 */
using System;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.PieChart {
	/// <summary><b>PieChartTemplateProperties</b> stores the template settings of a pie chart.</summary>
	[CLSCompliant(false)]
	[ManuscriptGenerator]
	public class PieChartTemplateProperties : ChartPropertiesBase {

		/// <summary>
		/// Null until a load or an ApplyTo fills it. Loading creates it through the record factory,
		/// while ApplyTo throws if the source's copy is null.
		/// </summary>
		[ManuscriptNestedProperty]
		public SliceProperties SliceDefaults {
			get { return m_sliceDefaults; }
			set { UpdateProperty(ref m_sliceDefaults, value, nameof(SliceDefaults)); }
		}
		private SliceProperties m_sliceDefaults = null;

		/// <summary>
		/// The flag and the angle are separate stored properties, each with its own source string
		/// and filter name, so either can be copied or bound without the other.
		/// </summary>
		[ManuscriptProperty("Use custom start angle", Default = false)]
		public bool UseCustomStartAngleDegrees {
			get { return m_useCustomStartAngleDegrees; }
			set { UpdateProperty(ref m_useCustomStartAngleDegrees, value, nameof(UseCustomStartAngleDegrees)); }
		}
		private bool m_useCustomStartAngleDegrees = false;
		[ManuscriptProperty("Start angle", Default = default(double))]
		public double StartAngleDegrees {
			get { return m_startAngleDegrees; }
			set { UpdateProperty(ref m_startAngleDegrees, value, nameof(StartAngleDegrees)); }
		}
		private double m_startAngleDegrees = default(double);

		[ManuscriptProperty("Use custom fixed radius", Default = false)]
		public bool UseCustomFixedRadius {
			get { return m_useCustomStartFixedRadius; }
			set { UpdateProperty(ref m_useCustomStartFixedRadius, value, nameof(UseCustomFixedRadius)); }
		}
		private bool m_useCustomStartFixedRadius = false;
		/// <summary>
		/// The field below has no initializer, so a fresh instance reports 0. NaN is only assigned
		/// when a store lacking this key is loaded and no IPropertyDefault value exists.
		/// </summary>
		[ManuscriptProperty("Fixed radius", Default = double.NaN)]
		public double FixedRadius {
			get { return m_fixedRadius; }
			set { UpdateProperty(ref m_fixedRadius, value, nameof(FixedRadius)); }
		}
		private double m_fixedRadius;

		/// <summary>
		/// Runs once per type before first use, so the variable resolver is registered before any
		/// instance can be processed.
		/// </summary>
		static PieChartTemplateProperties() {
			ManuscriptUtilities.RegisterApplyVariables<PieChartTemplateProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// A null filter copies everything. Otherwise the filter is asked once per property name
		/// with this instance as the first argument. For example, a filter that accepts only
		/// "StartAngleDegrees" copies the angle but not its flag, source or slice defaults.
		/// </summary>
		public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null) {
			if (target == null) throw new System.ArgumentNullException(nameof(target));
			base.ApplyTo(target, recordFactory, filter);
			// A target that is another VariableProperties type receives only the base-class
			// properties, with no error.
			if (!(target is PieChartTemplateProperties typedTarget)) return;
			if (filter == null || filter(this, nameof(UseCustomStartAngleDegrees))) {
				typedTarget.UseCustomStartAngleDegrees = this.UseCustomStartAngleDegrees;
			}
			if (filter == null || filter(this, nameof(StartAngleDegrees))) {
				typedTarget.StartAngleDegrees = this.StartAngleDegrees;
			}
			if (filter == null || filter(this, nameof(UseCustomFixedRadius))) {
				typedTarget.UseCustomFixedRadius = this.UseCustomFixedRadius;
			}
			if (filter == null || filter(this, nameof(FixedRadius))) {
				typedTarget.FixedRadius = this.FixedRadius;
			}
			if (filter == null || filter(this, nameof(UseCustomStartAngleDegreesSource))) {
				typedTarget.UseCustomStartAngleDegreesSource = this.UseCustomStartAngleDegreesSource;
			}
			if (filter == null || filter(this, nameof(StartAngleDegreesSource))) {
				typedTarget.StartAngleDegreesSource = this.StartAngleDegreesSource;
			}
			if (filter == null || filter(this, nameof(UseCustomFixedRadiusSource))) {
				typedTarget.UseCustomFixedRadiusSource = this.UseCustomFixedRadiusSource;
			}
			if (filter == null || filter(this, nameof(FixedRadiusSource))) {
				typedTarget.FixedRadiusSource = this.FixedRadiusSource;
			}
			if (filter == null || filter(this, nameof(SliceDefaults))) {
				// Throwing here leaves all properties copied above already written to the target.
				var thisSliceDefaults = this.SliceDefaults ?? throw new System.ArgumentException("Nested property 'SliceDefaults' in source must not be null.");
				var targetSliceDefaults = typedTarget.SliceDefaults;
				if (targetSliceDefaults == null) {
					// The factory gets the property name and the source object. If it returns
					// null, a plain SliceProperties is used instead. The new object is attached to
					// the target before the nested copy, so the copy fills the target's own
					// object.
					targetSliceDefaults = (SliceProperties?)recordFactory.Create(typeof(SliceProperties), nameof(SliceDefaults), thisSliceDefaults) ?? new SliceProperties();
					typedTarget.SliceDefaults = targetSliceDefaults;
				}
				// The same filter is passed down, so it is later called with the nested slice
				// object as its first argument.
				ManuscriptUtilities.ApplyProperties2(thisSliceDefaults, targetSliceDefaults, recordFactory, filter);
			}
		}

		/// <summary>
		/// Base-class variables are resolved first, then the nested slice defaults, then the four
		/// scalars.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter) {
			ManuscriptUtilities.ApplyVariables(typeof(ChartPropertiesBase), __store, __variables, __converter);
			// The nested store is resolved on its own, and its resulting tree is written back
			// under "SliceDefaults" so the parent store carries the updated values.
			if (__store.TryGetNestedProperty("SliceDefaults", out ManuscriptPropertiesBase SliceDefaults)) {
				SliceDefaults.ApplyVariables(typeof(SliceProperties), __variables, __converter);
				__store.StoreProperty("SliceDefaults", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)SliceDefaults.ManuscriptPropertyStore));
			}
			// The whole source string, prefix included, is the key into the variables. A source
			// without the prefix is left alone. If no variable has that key, the source is cleared
			// and the stored value is kept. If the variable yields null, nothing changes. A
			// non-bool value goes through the converter before it replaces
			// "UseCustomStartAngleDegrees" in the store.
			string sourceUseCustomStartAngleDegrees = __store.GetProperty<string>("UseCustomStartAngleDegreesSource", null);
			if ((sourceUseCustomStartAngleDegrees != null) && sourceUseCustomStartAngleDegrees.StartsWith("Variable\\", System.StringComparison.Ordinal)) {
				if (!__variables.TryGetValue(sourceUseCustomStartAngleDegrees, out DocumentVariable sourceVarUseCustomStartAngleDegrees)) {
					__store.StoreProperty("UseCustomStartAngleDegreesSource", null);
				} else {
					var value = sourceVarUseCustomStartAngleDegrees.ValueFromField(typeof(bool), null);
					if (value != null) {
						if (!(value is bool)) value = __converter.ChangeType(typeof(bool), value);
						__store.StoreProperty("UseCustomStartAngleDegrees", value);
					}
				}
			}
			// Same steps as above, but the value is read and converted as a double.
			string sourceStartAngleDegrees = __store.GetProperty<string>("StartAngleDegreesSource", null);
			if ((sourceStartAngleDegrees != null) && sourceStartAngleDegrees.StartsWith("Variable\\", System.StringComparison.Ordinal)) {
				if (!__variables.TryGetValue(sourceStartAngleDegrees, out DocumentVariable sourceVarStartAngleDegrees)) {
					__store.StoreProperty("StartAngleDegreesSource", null);
				} else {
					var value = sourceVarStartAngleDegrees.ValueFromField(typeof(double), null);
					if (value != null) {
						if (!(value is double)) value = __converter.ChangeType(typeof(double), value);
						__store.StoreProperty("StartAngleDegrees", value);
					}
				}
			}
			// Same steps, for the radius flag as a bool.
			string sourceUseCustomFixedRadius = __store.GetProperty<string>("UseCustomFixedRadiusSource", null);
			if ((sourceUseCustomFixedRadius != null) && sourceUseCustomFixedRadius.StartsWith("Variable\\", System.StringComparison.Ordinal)) {
				if (!__variables.TryGetValue(sourceUseCustomFixedRadius, out DocumentVariable sourceVarUseCustomFixedRadius)) {
					__store.StoreProperty("UseCustomFixedRadiusSource", null);
				} else {
					var value = sourceVarUseCustomFixedRadius.ValueFromField(typeof(bool), null);
					if (value != null) {
						if (!(value is bool)) value = __converter.ChangeType(typeof(bool), value);
						__store.StoreProperty("UseCustomFixedRadius", value);
					}
				}
			}
			// Same steps, for the radius as a double.
			string sourceFixedRadius = __store.GetProperty<string>("FixedRadiusSource", null);
			if ((sourceFixedRadius != null) && sourceFixedRadius.StartsWith("Variable\\", System.StringComparison.Ordinal)) {
				if (!__variables.TryGetValue(sourceFixedRadius, out DocumentVariable sourceVarFixedRadius)) {
					__store.StoreProperty("FixedRadiusSource", null);
				} else {
					var value = sourceVarFixedRadius.ValueFromField(typeof(double), null);
					if (value != null) {
						if (!(value is double)) value = __converter.ChangeType(typeof(double), value);
						__store.StoreProperty("FixedRadius", value);
					}
				}
			}
		}

		/// <summary>
		/// Each scalar is resolved in this order: the stored value, converted when its type
		/// differs, then an IPropertyDefault value, then a fixed fallback. For example, a store
		/// without "StartAngleDegrees" on a type without defaults sets the angle to 0.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			{
				var storedValue = __store.GetPropertyObject("UseCustomStartAngleDegrees");
				if (storedValue != null) {
					if (storedValue is bool bool__) UseCustomStartAngleDegrees = bool__; else UseCustomStartAngleDegrees = __converter.ChangeType<bool>(storedValue);
				} else if (this is IPropertyDefault __hasDefaults && __hasDefaults.HasDefaultValue("UseCustomStartAngleDegrees")) {
					var defaultValue = __hasDefaults.GetDefaultValue("UseCustomStartAngleDegrees");
					// A default that exists but is null leaves the current value unchanged rather
					// than resetting it.
					if (defaultValue is bool bool__) UseCustomStartAngleDegrees = bool__; else if (defaultValue != null) UseCustomStartAngleDegrees = __converter.ChangeType<bool>(defaultValue); else { }
				} else UseCustomStartAngleDegrees = false;
			}
			{
				var storedValue = __store.GetPropertyObject("StartAngleDegrees");
				if (storedValue != null) {
					if (storedValue is double double__) StartAngleDegrees = double__; else StartAngleDegrees = __converter.ChangeType<double>(storedValue);
				} else if (this is IPropertyDefault __hasDefaults && __hasDefaults.HasDefaultValue("StartAngleDegrees")) {
					var defaultValue = __hasDefaults.GetDefaultValue("StartAngleDegrees");
					if (defaultValue is double double__) StartAngleDegrees = double__; else if (defaultValue != null) StartAngleDegrees = __converter.ChangeType<double>(defaultValue); else { }
				} else StartAngleDegrees = 0D;
			}
			{
				var storedValue = __store.GetPropertyObject("UseCustomFixedRadius");
				if (storedValue != null) {
					if (storedValue is bool bool__) UseCustomFixedRadius = bool__; else UseCustomFixedRadius = __converter.ChangeType<bool>(storedValue);
				} else if (this is IPropertyDefault __hasDefaults && __hasDefaults.HasDefaultValue("UseCustomFixedRadius")) {
					var defaultValue = __hasDefaults.GetDefaultValue("UseCustomFixedRadius");
					if (defaultValue is bool bool__) UseCustomFixedRadius = bool__; else if (defaultValue != null) UseCustomFixedRadius = __converter.ChangeType<bool>(defaultValue); else { }
				} else UseCustomFixedRadius = false;
			}
			{
				var storedValue = __store.GetPropertyObject("FixedRadius");
				if (storedValue != null) {
					if (storedValue is double double__) FixedRadius = double__; else FixedRadius = __converter.ChangeType<double>(storedValue);
				} else if (this is IPropertyDefault __hasDefaults && __hasDefaults.HasDefaultValue("FixedRadius")) {
					var defaultValue = __hasDefaults.GetDefaultValue("FixedRadius");
					if (defaultValue is double double__) FixedRadius = double__; else if (defaultValue != null) FixedRadius = __converter.ChangeType<double>(defaultValue); else { }
				} else FixedRadius = double.NaN;
			}
			{
				// A missing or non-tree entry is read as an empty tree. An existing SliceDefaults
				// object is loaded in place, keeping its identity. Otherwise the factory builds
				// one, and a null result leaves SliceDefaults null.
				ZallaRen.Common.Collections.ImmutableSearchTree<string, object>? propertyTreeSliceDefaults = __store.GetPropertyObject("SliceDefaults") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
				var nestedPropertySliceDefaults = this.SliceDefaults;
				if (nestedPropertySliceDefaults != null) {
					new AnalysisChannelProperties(nameof(SliceDefaults), (propertyTreeSliceDefaults ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty)).LoadRecord(nestedPropertySliceDefaults, __converter, __factory);
				} else {
					var __sliceDefaultsProperties = new AnalysisChannelProperties(nameof(SliceDefaults), (propertyTreeSliceDefaults ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty));
					var __sliceDefaultsRecord = (SliceProperties)__factory.Create(typeof(SliceProperties), nameof(SliceDefaults), __sliceDefaultsProperties);
					if (__sliceDefaultsRecord != null) {
						__sliceDefaultsProperties.LoadRecord(__sliceDefaultsRecord, __converter, __factory);
						this.SliceDefaults = __sliceDefaultsRecord;
					}
				}
			}
			{
				// Source strings have no default lookup: a missing key always sets them to null.
				var storedValue = __store.GetPropertyObject("UseCustomStartAngleDegreesSource");
				if (storedValue != null) {
					if (storedValue is string string__) UseCustomStartAngleDegreesSource = string__; else UseCustomStartAngleDegreesSource = __converter.ChangeType<string>(storedValue);
				} else UseCustomStartAngleDegreesSource = null;
			}
			{
				var storedValue = __store.GetPropertyObject("StartAngleDegreesSource");
				if (storedValue != null) {
					if (storedValue is string string__) StartAngleDegreesSource = string__; else StartAngleDegreesSource = __converter.ChangeType<string>(storedValue);
				} else StartAngleDegreesSource = null;
			}
			{
				var storedValue = __store.GetPropertyObject("UseCustomFixedRadiusSource");
				if (storedValue != null) {
					if (storedValue is string string__) UseCustomFixedRadiusSource = string__; else UseCustomFixedRadiusSource = __converter.ChangeType<string>(storedValue);
				} else UseCustomFixedRadiusSource = null;
			}
			{
				var storedValue = __store.GetPropertyObject("FixedRadiusSource");
				if (storedValue != null) {
					if (storedValue is string string__) FixedRadiusSource = string__; else FixedRadiusSource = __converter.ChangeType<string>(storedValue);
				} else FixedRadiusSource = null;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		/// <summary>
		/// Holds the variable reference that ApplyVariablesGenerated resolves into the property
		/// named in VariableTargets. The same pattern holds for the three source properties below.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomStartAngleDegrees" })]
		public string UseCustomStartAngleDegreesSource {
			get { return m_useCustomStartAngleDegreesSource; }
			set { SetProperty(ref m_useCustomStartAngleDegreesSource, value, nameof(UseCustomStartAngleDegreesSource)); }
		}
		private string m_useCustomStartAngleDegreesSource = null;
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "StartAngleDegrees" })]
		public string StartAngleDegreesSource {
			get { return m_startAngleDegreesSource; }
			set { SetProperty(ref m_startAngleDegreesSource, value, nameof(StartAngleDegreesSource)); }
		}
		private string m_startAngleDegreesSource = null;
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomFixedRadius" })]
		public string UseCustomFixedRadiusSource {
			get { return m_useCustomFixedRadiusSource; }
			set { SetProperty(ref m_useCustomFixedRadiusSource, value, nameof(UseCustomFixedRadiusSource)); }
		}
		private string m_useCustomFixedRadiusSource = null;
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FixedRadius" })]
		public string FixedRadiusSource {
			get { return m_fixedRadiusSource; }
			set { SetProperty(ref m_fixedRadiusSource, value, nameof(FixedRadiusSource)); }
		}
		private string m_fixedRadiusSource = null;
	}

}
