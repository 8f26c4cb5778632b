/*
 * Holds the yield-curve settings of a list channel: a rate type, a maturity given either as a
 * count with a calendar unit or as a date, and two flags about how the maturity is found. Each
 * setting has a companion string property that can name a document variable supplying its value.
 * ApplyVariablesGenerated is registered by the static constructor. It resolves those names against
 * a variable dictionary and writes the results into a property store. LoadRecordFromStoreGenerated
 * later reads that store into the properties, falling back to defaults, and ApplyTo copies
 * settings and source names to another channel under an optional per-property filter.
 */
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
	/// <summary>
	///    YieldCurveChannelProperties - Channel container for yield curve data.
	/// </summary>
	[System.CLSCompliant(false)]
	[ManuscriptGenerator]
	public class YieldCurveChannelProperties : ListChannelBase
	{
		/// <summary>
		/// Stored under the key "YieldRate"; when neither the store nor an IPropertyDefault value
		/// supplies it, loading sets YieldRateType.Effective.
		/// </summary>
		[ManuscriptProperty("The rate type of this series", Default = YieldRateType.Effective)]
		public YieldRateType YieldRate
		{
			get { return m_yieldRate; }
			set { this.UpdateProperty(ref m_yieldRate, value); }
		}

		/// <summary>
		/// A double, so fractional counts survive; the field initializer and the load fallback both
		/// give 1, matching the attribute default.
		/// </summary>
		[ManuscriptProperty("The maturity count", Default = 1)]
		public double Count
		{
			get { return m_count; }
			set { this.UpdateProperty(ref m_count, value); }
		}

		/// <summary>
		/// Read together with Count to express the maturity; the field initializer and the load
		/// fallback both give Daily.
		/// </summary>
		[ManuscriptProperty("The maturity unit", Default = ZallaRen.Common.Entities.SeriesCalendarFrequency.Daily)]
		public ZallaRen.Common.Entities.SeriesCalendarFrequency Unit
		{
			get { return m_unit; }
			set { this.UpdateProperty(ref m_unit, value); }
		}

		/// <summary>
		/// The field starts at default(DateTime), which is 0001-01-01, while the load fallback
		/// converts the string "0001-01-01" through the converter rather than using a DateTime
		/// constant.
		/// </summary>
		[ManuscriptProperty("The maturity date", Default = "0001-01-01")]
		public DateTime MaturityDate
		{
			get { return m_maturityDate; }
			set { this.UpdateProperty(ref m_maturityDate, value); }
		}

		/// <summary>
		/// Starts true, and the load fallback is also true; nothing in this class keeps it and
		/// UseDatePeriodSettings from both being true.
		/// </summary>
		[ManuscriptProperty("Use automatic setting to find out maturity", Default = true)]
		public bool UseAutomaticPeriodSettings
		{
			get { return m_useAutomaticPeriodSettings; }
			set { this.UpdateProperty(ref m_useAutomaticPeriodSettings, value); }
		}

		/// <summary>
		/// Starts false, and the load fallback is also false.
		/// </summary>
		[ManuscriptProperty("Use date to find out maturity", Default = false)]
		public bool UseDatePeriodSettings
		{
			get { return m_useDatePeriodSettings; }
			set { this.UpdateProperty(ref m_useDatePeriodSettings, value); }
		}

		/// <summary>
		/// Runs once per type before first use and ties ApplyVariablesGenerated to this class, so
		/// resolving variables for it also resolves this class's six sources.
		/// </summary>
		static YieldCurveChannelProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<YieldCurveChannelProperties>(ApplyVariablesGenerated);
		}

		#region Overrides of Object Methods
		/// <summary>
		/// Applies this object to the specified target.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="recordFactory">The record factory.</param>
		/// <param name="filter">If not <c>null</c>, the property's name is passed. Only properties that are passed are set.</param>
		/// <exception cref="ArgumentNullException"><paramref name="target" /> is <c>null</c>.</exception>
		public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
		{
			// Checked before the base call, so the base never receives a null target.
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			// Copies the ListChannelBase settings first; the yield-curve ones follow only if the
			// target has this type.
			base.ApplyTo(target, recordFactory, filter);

			// A target of another ListChannelBase subtype gets only the base settings, with no
			// error.
			YieldCurveChannelProperties? myTarget = target as YieldCurveChannelProperties;
			if (myTarget == null)
				return;

			// The filter receives this source object and the property name; returning false leaves
			// the target's value alone, and a null filter copies all twelve properties below.
			if (filter == null || filter(this, nameof(YieldRate)))
				myTarget.YieldRate = YieldRate;
			if (filter == null || filter(this, nameof(Count)))
				myTarget.Count = Count;
			if (filter == null || filter(this, nameof(Unit)))
				myTarget.Unit = Unit;
			if (filter == null || filter(this, nameof(MaturityDate)))
				myTarget.MaturityDate = MaturityDate;
			if (filter == null || filter(this, nameof(UseAutomaticPeriodSettings)))
				myTarget.UseAutomaticPeriodSettings = UseAutomaticPeriodSettings;
			if (filter == null || filter(this, nameof(UseDatePeriodSettings)))
				myTarget.UseDatePeriodSettings = UseDatePeriodSettings;
			// Source names are copied too, so the target stays linked to the same variables;
			// because each is filtered on its own name, a value can be copied without its source
			// or the reverse.
			if (filter == null || filter(this, nameof(YieldRateSource)))
				myTarget.YieldRateSource = YieldRateSource;
			if (filter == null || filter(this, nameof(CountSource)))
				myTarget.CountSource = CountSource;
			if (filter == null || filter(this, nameof(UnitSource)))
				myTarget.UnitSource = UnitSource;
			if (filter == null || filter(this, nameof(MaturityDateSource)))
				myTarget.MaturityDateSource = MaturityDateSource;
			if (filter == null || filter(this, nameof(UseAutomaticPeriodSettingsSource)))
				myTarget.UseAutomaticPeriodSettingsSource = UseAutomaticPeriodSettingsSource;
			if (filter == null || filter(this, nameof(UseDatePeriodSettingsSource)))
				myTarget.UseDatePeriodSettingsSource = UseDatePeriodSettingsSource;
		}

		/// <summary>
		/// Works on the store, not on the properties: for each source name that is a variable
		/// reference, it writes the variable's value under the matching value key. The new values
		/// reach the properties only when LoadRecordFromStoreGenerated later reads that store.
		/// </summary>
		static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			// Resolves the ListChannelBase variables in the same store before this class's own
			// six.
			ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
			{
				// A null name, or one without the "Variable\\" prefix, is not a variable reference
				// and leaves the store unchanged.
				string? __variableName = __store.GetProperty<string>("YieldRateSource", null);
				if ((__variableName != null) && (__variableName.StartsWith("Variable\\", StringComparison.Ordinal)))
				{
					// An unknown name clears the stored source so the dead link is dropped, while
					// the stored "YieldRate" value stays as it was.
					if (!__variables.TryGetValue(__variableName, out DocumentVariable __variable))
						__store.StoreProperty("YieldRateSource", null);
					else
					{
						// A null result changes nothing, keeping both the link and the old value.
						object value = __variable.ValueFromField(typeof(YieldRateType), null);
						if (value != null)
						{
							// Values already of the target type are stored as-is; others, for
							// example a string, go through the converter.
							if (!(value is YieldRateType))
							{
								value = __converter.ChangeType(typeof(YieldRateType), value);
							}
							// Written under the value key, not the source key, so the next load
							// assigns it to YieldRate.
							__store.StoreProperty("YieldRate", value);
						}
					}
				}
			}

			{
				// Same steps for Count: if CountSource is "Variable\\Tenor" and that variable
				// yields 3.0, the store's "Count" entry becomes 3.0; if "Variable\\Tenor" is
				// missing, CountSource is cleared and "Count" is kept.
				string? __variableName = __store.GetProperty<string>("CountSource", null);
				if ((__variableName != null) && (__variableName.StartsWith("Variable\\", StringComparison.Ordinal)))
				{
					if (!__variables.TryGetValue(__variableName, out DocumentVariable __variable))
						__store.StoreProperty("CountSource", null);
					else
					{
						object value = __variable.ValueFromField(typeof(double), null);
						if (value != null)
						{
							if (!(value is double))
							{
								value = __converter.ChangeType(typeof(double), value);
							}
							__store.StoreProperty("Count", value);
						}
					}
				}
			}

			{
				// Same steps for Unit, converting to SeriesCalendarFrequency when needed.
				string? __variableName = __store.GetProperty<string>("UnitSource", null);
				if ((__variableName != null) && (__variableName.StartsWith("Variable\\", StringComparison.Ordinal)))
				{
					if (!__variables.TryGetValue(__variableName, out DocumentVariable __variable))
						__store.StoreProperty("UnitSource", null);
					else
					{
						object value = __variable.ValueFromField(typeof(ZallaRen.Common.Entities.SeriesCalendarFrequency), null);
						if (value != null)
						{
							if (!(value is ZallaRen.Common.Entities.SeriesCalendarFrequency))
							{
								value = __converter.ChangeType(typeof(ZallaRen.Common.Entities.SeriesCalendarFrequency), value);
							}
							__store.StoreProperty("Unit", value);
						}
					}
				}
			}

			{
				// Same steps for MaturityDate, converting to DateTime when needed.
				string? __variableName = __store.GetProperty<string>("MaturityDateSource", null);
				if ((__variableName != null) && (__variableName.StartsWith("Variable\\", StringComparison.Ordinal)))
				{
					if (!__variables.TryGetValue(__variableName, out DocumentVariable __variable))
						__store.StoreProperty("MaturityDateSource", null);
					else
					{
						object value = __variable.ValueFromField(typeof(DateTime), null);
						if (value != null)
						{
							if (!(value is DateTime))
							{
								value = __converter.ChangeType(typeof(DateTime), value);
							}
							__store.StoreProperty("MaturityDate", value);
						}
					}
				}
			}

			{
				// Same steps for UseAutomaticPeriodSettings; a non-bool value goes through the
				// converter.
				string? __variableName = __store.GetProperty<string>("UseAutomaticPeriodSettingsSource", null);
				if ((__variableName != null) && (__variableName.StartsWith("Variable\\", StringComparison.Ordinal)))
				{
					if (!__variables.TryGetValue(__variableName, out DocumentVariable __variable))
						__store.StoreProperty("UseAutomaticPeriodSettingsSource", null);
					else
					{
						object value = __variable.ValueFromField(typeof(bool), null);
						if (value != null)
						{
							if (!(value is bool))
							{
								value = __converter.ChangeType(typeof(bool), value);
							}
							__store.StoreProperty("UseAutomaticPeriodSettings", value);
						}
					}
				}
			}

			{
				// Same steps for UseDatePeriodSettings, the last of the six pairs.
				string? __variableName = __store.GetProperty<string>("UseDatePeriodSettingsSource", null);
				if ((__variableName != null) && (__variableName.StartsWith("Variable\\", StringComparison.Ordinal)))
				{
					if (!__variables.TryGetValue(__variableName, out DocumentVariable __variable))
						__store.StoreProperty("UseDatePeriodSettingsSource", null);
					else
					{
						object value = __variable.ValueFromField(typeof(bool), null);
						if (value != null)
						{
							if (!(value is bool))
							{
								value = __converter.ChangeType(typeof(bool), value);
							}
							__store.StoreProperty("UseDatePeriodSettings", value);
						}
					}
				}
			}

		}

		/// <summary>
		/// Loads the base first, then each value property in three tiers: the stored value, cast if
		/// already the right type or converted otherwise; else an IPropertyDefault value; else a
		/// fixed constant. Source strings have no default tier. Afterwards, instances that
		/// implement IManuscriptPropertiesState are told that loading has finished.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
		{
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			{
				// A stored 2 that is not a YieldRateType is passed through the converter instead
				// of being cast.
				object? property = __store.GetPropertyObject("YieldRate");
				if (property != null)
				{
					if (property is YieldRateType)
						YieldRate = (YieldRateType) property;
					else
						YieldRate = __converter.ChangeType<YieldRateType>(property);
				}
				else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue("YieldRate"))
				{
					// If the default exists but is null, YieldRate keeps its current value rather
					// than being reset.
					object? value = defaultable.GetDefaultValue("YieldRate");
					if (value is YieldRateType)
						YieldRate = (YieldRateType) value;
					else if (value != null)
						YieldRate = __converter.ChangeType<YieldRateType>(value);
				}
				else
					YieldRate = YieldRateType.Effective;
			}
			{
				// For example, a stored string "2.5" is not a double, so it goes through
				// ChangeType<double>; if nothing is stored and there is no default, Count becomes
				// 1.
				object? property = __store.GetPropertyObject("Count");
				if (property != null)
				{
					if (property is double)
						Count = (double) property;
					else
						Count = __converter.ChangeType<double>(property);
				}
				else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue("Count"))
				{
					object? value = defaultable.GetDefaultValue("Count");
					if (value is double)
						Count = (double) value;
					else if (value != null)
						Count = __converter.ChangeType<double>(value);
				}
				else
					Count = 1d;
			}
			{
				// Same three tiers as Count; the fixed fallback is Daily.
				object? property = __store.GetPropertyObject("Unit");
				if (property != null)
				{
					if (property is ZallaRen.Common.Entities.SeriesCalendarFrequency)
						Unit = (ZallaRen.Common.Entities.SeriesCalendarFrequency) property;
					else
						Unit = __converter.ChangeType<ZallaRen.Common.Entities.SeriesCalendarFrequency>(property);
				}
				else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue("Unit"))
				{
					object? value = defaultable.GetDefaultValue("Unit");
					if (value is ZallaRen.Common.Entities.SeriesCalendarFrequency)
						Unit = (ZallaRen.Common.Entities.SeriesCalendarFrequency) value;
					else if (value != null)
						Unit = __converter.ChangeType<ZallaRen.Common.Entities.SeriesCalendarFrequency>(value);
				}
				else
					Unit = ZallaRen.Common.Entities.SeriesCalendarFrequency.Daily;
			}
			{
				// The fixed fallback goes through the converter from a string, unlike the other
				// constants.
				object? property = __store.GetPropertyObject("MaturityDate");
				if (property != null)
				{
					if (property is DateTime)
						MaturityDate = (DateTime) property;
					else
						MaturityDate = __converter.ChangeType<DateTime>(property);
				}
				else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue("MaturityDate"))
				{
					object? value = defaultable.GetDefaultValue("MaturityDate");
					if (value is DateTime)
						MaturityDate = (DateTime) value;
					else if (value != null)
						MaturityDate = __converter.ChangeType<DateTime>(value);
				}
				else
					MaturityDate = __converter.ChangeType<DateTime>("0001-01-01");
			}
			{
				// The final fallback is true; a null default leaves the current value.
				object? property = __store.GetPropertyObject("UseAutomaticPeriodSettings");
				if (property != null)
				{
					if (property is bool)
						UseAutomaticPeriodSettings = (bool) property;
					else
						UseAutomaticPeriodSettings = __converter.ChangeType<bool>(property);
				}
				else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue("UseAutomaticPeriodSettings"))
				{
					object? value = defaultable.GetDefaultValue("UseAutomaticPeriodSettings");
					if (value is bool)
						UseAutomaticPeriodSettings = (bool) value;
					else if (value != null)
						UseAutomaticPeriodSettings = __converter.ChangeType<bool>(value);
				}
				else
					UseAutomaticPeriodSettings = true;
			}
			{
				// The final fallback is false.
				object? property = __store.GetPropertyObject("UseDatePeriodSettings");
				if (property != null)
				{
					if (property is bool)
						UseDatePeriodSettings = (bool) property;
					else
						UseDatePeriodSettings = __converter.ChangeType<bool>(property);
				}
				else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue("UseDatePeriodSettings"))
				{
					object? value = defaultable.GetDefaultValue("UseDatePeriodSettings");
					if (value is bool)
						UseDatePeriodSettings = (bool) value;
					else if (value != null)
						UseDatePeriodSettings = __converter.ChangeType<bool>(value);
				}
				else
					UseDatePeriodSettings = false;
			}
			{
				// A missing key sets the source to null, so loading a store without it drops any
				// link set earlier; non-string values are converted to string.
				object? property = __store.GetPropertyObject("YieldRateSource");
				if (property != null)
				{
					if (property is string s)
						YieldRateSource = s;
					else
						YieldRateSource = __converter.ChangeType<string>(property);
				}
				else
					YieldRateSource = null;
			}
			{
				// Same handling for CountSource.
				object? property = __store.GetPropertyObject("CountSource");
				if (property != null)
				{
					if (property is string s)
						CountSource = s;
					else
						CountSource = __converter.ChangeType<string>(property);
				}
				else
					CountSource = null;
			}
			{
				// Same handling for UnitSource.
				object? property = __store.GetPropertyObject("UnitSource");
				if (property != null)
				{
					if (property is string s)
						UnitSource = s;
					else
						UnitSource = __converter.ChangeType<string>(property);
				}
				else
					UnitSource = null;
			}
			{
				// Same handling for MaturityDateSource.
				object? property = __store.GetPropertyObject("MaturityDateSource");
				if (property != null)
				{
					if (property is string s)
						MaturityDateSource = s;
					else
						MaturityDateSource = __converter.ChangeType<string>(property);
				}
				else
					MaturityDateSource = null;
			}
			{
				// Same handling for UseAutomaticPeriodSettingsSource.
				object? property = __store.GetPropertyObject("UseAutomaticPeriodSettingsSource");
				if (property != null)
				{
					if (property is string s)
						UseAutomaticPeriodSettingsSource = s;
					else
						UseAutomaticPeriodSettingsSource = __converter.ChangeType<string>(property);
				}
				else
					UseAutomaticPeriodSettingsSource = null;
			}
			{
				// Same handling for UseDatePeriodSettingsSource, the last source loaded before the
				// completion notice.
				object? property = __store.GetPropertyObject("UseDatePeriodSettingsSource");
				if (property != null)
				{
					if (property is string s)
						UseDatePeriodSettingsSource = s;
					else
						UseDatePeriodSettingsSource = __converter.ChangeType<string>(property);
				}
				else
					UseDatePeriodSettingsSource = null;
			}

			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		#endregion

		/// <summary>
		/// Initializers give an instance that is never loaded its starting values; m_yieldRate
		/// starts at the enum's default value, not at an explicit constant.
		/// </summary>
		private YieldRateType m_yieldRate;
		private double m_count = 1d;
		private ZallaRen.Common.Entities.SeriesCalendarFrequency m_unit = ZallaRen.Common.Entities.SeriesCalendarFrequency.Daily;
		private DateTime m_maturityDate;
		private bool m_useAutomaticPeriodSettings = true;
		private bool m_useDatePeriodSettings;

		/// <summary>
		/// Holds any string, but only names with the "Variable\\" prefix are resolved by
		/// ApplyVariablesGenerated.
		/// </summary>
		string? m_yieldRateSource;
		/// <summary>
		/// VariableTargets names the value property this source feeds, the same pairing that
		/// ApplyVariablesGenerated uses with "YieldRateSource" and "YieldRate".
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "YieldRate" })]
		public string? YieldRateSource
		{
			get { return m_yieldRateSource; }
			set { this.SetProperty(ref m_yieldRateSource, value); }
		}
		string? m_countSource;
		/// <summary>
		/// Feeds Count; resolved values are stored as double.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Count" })]
		public string? CountSource
		{
			get { return m_countSource; }
			set { this.SetProperty(ref m_countSource, value); }
		}
		string? m_unitSource;
		/// <summary>
		/// Feeds Unit; resolved values are stored as SeriesCalendarFrequency.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Unit" })]
		public string? UnitSource
		{
			get { return m_unitSource; }
			set { this.SetProperty(ref m_unitSource, value); }
		}
		string? m_maturityDateSource;
		/// <summary>
		/// Feeds MaturityDate; resolved values are stored as DateTime.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MaturityDate" })]
		public string? MaturityDateSource
		{
			get { return m_maturityDateSource; }
			set { this.SetProperty(ref m_maturityDateSource, value); }
		}
		string? m_useAutomaticPeriodSettingsSource;
		/// <summary>
		/// Feeds UseAutomaticPeriodSettings; resolved values are stored as bool.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseAutomaticPeriodSettings" })]
		public string? UseAutomaticPeriodSettingsSource
		{
			get { return m_useAutomaticPeriodSettingsSource; }
			set { this.SetProperty(ref m_useAutomaticPeriodSettingsSource, value); }
		}
		string? m_useDatePeriodSettingsSource;
		/// <summary>
		/// Feeds UseDatePeriodSettings; resolved values are stored as bool.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseDatePeriodSettings" })]
		public string? UseDatePeriodSettingsSource
		{
			get { return m_useDatePeriodSettingsSource; }
			set { this.SetProperty(ref m_useDatePeriodSettingsSource, value); }
		}
	}
}
