/*
 * Holds the one setting a performance channel adds to the list-channel base, Method, and moves it
 * between objects and the manuscript store. The static constructor registers the variable hook
 * with ManuscriptUtilities once per type. ApplyTo copies the base settings first and then Method.
 * Loading reads the base record first and then Method, falling back to an IPropertyDefault value
 * or, failing that, to Percentage.
 */
#pragma warning disable CS0108
namespace ZallaRen.AnalyticsProperties.Analyses.Performance
{
	using global::ZallaRen.Common.Extensions;

	public partial class PerformanceChannelProperties : ZallaRen.AnalyticsProperties.Analyses.ListChannelBase
	{
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Performance method", Default = Analyses.Performance.PerformanceMethod.Percentage)]
		public Analyses.Performance.PerformanceMethod Method
		{
			get
			{
				return m_method;
			}
			set
			{
				this.UpdateProperty(ref m_method, value);
			}
		}
		/// <summary>
		/// Starts at Percentage, the same value as the attribute default and the final load
		/// fallback, so a new instance matches one loaded from a store that lacks the key and has
		/// no IPropertyDefault.
		/// </summary>
		Analyses.Performance.PerformanceMethod m_method = Analyses.Performance.PerformanceMethod.Percentage;
		static PerformanceChannelProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<ZallaRen.AnalyticsProperties.Analyses.Performance.PerformanceChannelProperties>(ApplyVariablesGenerated);
		}

		public override void ApplyTo(ZallaRen.AnalyticsProperties.Analyses.ListChannelBase target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, global::System.Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new global::System.ArgumentNullException("target");
			}
			base.ApplyTo(target, recordFactory, filter);
			// A target of another ListChannelBase type still gets the base settings from the call
			// above; only Method is skipped for it.
			var targetCast = target as PerformanceChannelProperties;
			if (targetCast == null)
			{
				return;
			}
			// A null filter copies everything; otherwise the filter is asked with this source and
			// the property name.
			if (filter == null || filter(this, "Method"))
			{
				targetCast.Method = this.Method;
			}
			return;
		}

		static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			// Delegates to the registration for ListChannelBase by passing that type rather than
			// this one.
			ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.ListChannelBase), __store, __variables, __converter);
		}

		protected override void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			var __propertyObject_Method = __store.GetPropertyObject("Method");
			if (__propertyObject_Method != null)
			{
				// A stored value that is already the enum is used as is; any other stored type
				// goes through the converter.
				if (__propertyObject_Method is Analyses.Performance.PerformanceMethod __directCastValue_Method)
				{
					this.Method = __directCastValue_Method;
				}
				else
				{
					this.Method = __converter.ChangeType<Analyses.Performance.PerformanceMethod>(__propertyObject_Method);
				}
			}
			else if (this is IPropertyDefault _hasPropertyDefault1 && _hasPropertyDefault1.HasDefaultValue("Method"))
			{
				var defaultValue = _hasPropertyDefault1.GetDefaultValue("Method");
				if (defaultValue is Analyses.Performance.PerformanceMethod __directCastValue_Method)
				{
					Method = __directCastValue_Method;
				}
				else if (defaultValue != null)
				{
					this.Method = __converter.ChangeType<Analyses.Performance.PerformanceMethod>(defaultValue);
				}
			}
			else
			{
				Method = Analyses.Performance.PerformanceMethod.Percentage;
			}
			(this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
#pragma warning restore CS0108
