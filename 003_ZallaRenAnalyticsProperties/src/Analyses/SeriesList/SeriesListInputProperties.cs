/*
 * Holds the settings for series list input (conversion mode, missing values, frequency and
 * currency conversion) and loads them from a manuscript store. It also copies them onto another
 * instance and translates the obsolete single frequency method into the newer to-lower/to-higher
 * pair. The static constructor registers a variable-apply hook for the type.
 * LoadRecordFromStoreGenerated reads each property through LoadProperty, which tries the stored
 * value, then a declared default, then a fallback. It then calls DoneSettingPropertiesFromSet,
 * which migrates a non-Auto legacy frequency method and marks the object as having unsaved
 * properties. ApplyTo copies the base channel data first, then each own property that passes an
 * optional name filter.
 */
using System;
using System.Collections.Generic;

using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
	/// <summary>
	/// Provides properties to be used for Series List input.
	/// </summary>
	public class SeriesListInputProperties :
		ChannelsPropertiesBase<SeriesListInputChannelProperties>,
		IManuscriptPropertiesState
	{
		/// <summary>
		/// Backing fields for the properties below. The setters route through UpdateProperty, but
		/// DoneSettingPropertiesFromSet writes m_frequencyConversionMethod directly when resetting
		/// it.
		/// </summary>
		private SeriesListConversionMode m_conversionMode;
		private FrequencyConversionMethod m_frequencyConversionMethod;
		private ToLowerFrequencyConversionMethod m_toLowerFrequencyConversionMethod;
		private ToHigherFrequencyConversionMethod m_toHigherFrequencyConversionMethod;
		private PartialPeriodsToLowerMethod m_partialPeriodsMethod;
		private CurrencyConversionMethod m_currencyConversionMethod;
		private bool m_useLegacyCurrencyConversionMethod;

		/// <summary>
		/// Runs once before the type is first used, so the apply-variables hook is registered
		/// before any instance is loaded or has variables applied.
		/// </summary>
		static SeriesListInputProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<SeriesListInputProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Defines how series list input series should be converted.
		/// </summary>
		[ManuscriptProperty("Conversion mode", Default = SeriesListConversionMode.AllSeries)]
		public SeriesListConversionMode ConversionMode
		{
			get => m_conversionMode;
			set => UpdateProperty(ref m_conversionMode, value);
		}

		/// <summary>
		/// True to use legacy currency conversion method; false otherwise.
		/// Only applicable when <see cref="ConversionMode"/> is <see cref="SeriesListConversionMode.PerSeries"/>.
		/// </summary>
		[ManuscriptProperty("Use Legacy currency conversion", Default = false)]
		public bool UseLegacyCurrencyConversionMethod
		{
			get => m_useLegacyCurrencyConversionMethod;
			set => UpdateProperty(ref m_useLegacyCurrencyConversionMethod, value);
		}

		/// <summary>
		/// True if the parent is in legacy mode which only affects CurrencyConversion = ConvertToCurrency; false otherwise.
		/// </summary>
		public bool InLegacyMode => UseLegacyCurrencyConversionMethod && ConversionMode == SeriesListConversionMode.PerSeries;

		/// <summary>
		/// The missing value method.
		/// </summary>
		[ManuscriptProperty("Missing value method", Default = MissingValueMethod.Auto)]
		public MissingValueMethod MissingValueMethod
		{
			get => m_missingValueMethod;
			set => UpdateProperty(ref m_missingValueMethod, value);
		}

		/// <summary>
		/// The frequency conversion method. Declare for backwards compatibility. Use ToLower/ToHigher instead.
		/// </summary>
		[ManuscriptProperty("Frequency conversion method", Default = ToLowerFrequencyConversionMethod.Auto)]
		[Obsolete("FrequencyConversionMethod should no longer be used. Use ToLowerFrequencyConversionMethod/ToHigherFrequencyConversionMethod instead.")]
		public FrequencyConversionMethod FrequencyConversionMethod
		{
			// Kept so that stored values of the old single method can still be read and then
			// rewritten by DoneSettingPropertiesFromSet into the two directional methods.
			get => m_frequencyConversionMethod;
			set => UpdateProperty(ref m_frequencyConversionMethod, value);
		}

		/// <summary>
		/// The method used to convert when lowering frequency.
		/// </summary>
		[ManuscriptProperty("To lower frequency conversion method", Default = ToLowerFrequencyConversionMethod.Auto)]
		public ToLowerFrequencyConversionMethod ToLowerFrequencyConversionMethod
		{
			get => m_toLowerFrequencyConversionMethod;
			set => UpdateProperty(ref m_toLowerFrequencyConversionMethod, value);
		}

		/// <summary>
		/// The method used to handle partial periods in frequency conversion
		/// </summary>
		[ManuscriptProperty("Partial periods method", Default = PartialPeriodsToLowerMethod.None)]
		public PartialPeriodsToLowerMethod PartialPeriodsMethod
		{
			get => m_partialPeriodsMethod;
			set => UpdateProperty(ref m_partialPeriodsMethod, value);
		}

		/// <summary>
		/// The method used to convert when raising frequency.
		/// </summary>
		[ManuscriptProperty("To higher frequency conversion method", Default = ToHigherFrequencyConversionMethod.Auto)]
		public ToHigherFrequencyConversionMethod ToHigherFrequencyConversionMethod
		{
			get => m_toHigherFrequencyConversionMethod;
			set => UpdateProperty(ref m_toHigherFrequencyConversionMethod, value);
		}

		/// <summary>
		/// The currency conversion method.
		/// </summary>
		[ManuscriptProperty("Currency conversion method", Default = CurrencyConversionMethod.Auto)]
		public CurrencyConversionMethod CurrencyConversionMethod
		{
			get => m_currencyConversionMethod;
			set => UpdateProperty(ref m_currencyConversionMethod, value);
		}

		/// <summary>
		/// Set to true when a legacy frequency method is migrated, signalling that the in-memory
		/// state no longer matches what was stored.
		/// </summary>
		public bool HasUnsavedProperties { get; set; }

		/// <summary>
		/// Called at the end of LoadRecordFromStoreGenerated. Because it runs after every property
		/// is loaded, a non-Auto legacy value overwrites any stored ToLower/ToHigher values. For
		/// example, a stored Flow becomes ToLower = Flow and ToHigher = Distribute.
		/// </summary>
		public void DoneSettingPropertiesFromSet()
		{
			// For backwards compatibility, check if FrequencyConversionMethod is used.
			if (m_frequencyConversionMethod != FrequencyConversionMethod.Auto)
			{
				// An enum value with no case here leaves both directional methods unchanged, but
				// is still flagged as unsaved and reset to Auto below.
				switch (m_frequencyConversionMethod)
				{
				case FrequencyConversionMethod.Last:
					// Point-in-time methods (Last, First, Highest, Lowest, Average) repeat the
					// same value when raising frequency. Flow and the percentage-change methods
					// instead use their own matching method in both directions.
					ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Last;
					ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
					break;
				case FrequencyConversionMethod.First:
					ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.First;
					ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
					break;
				case FrequencyConversionMethod.Flow:
					ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Flow;
					ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Distribute;
					break;
				case FrequencyConversionMethod.PercentageChange:
					ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.PercentageChange;
					ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.PercentageChange;
					break;
				case FrequencyConversionMethod.ConditionalPercentageChange:
					ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.ConditionalPercentageChange;
					ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.ConditionalPercentageChange;
					break;
				case FrequencyConversionMethod.Highest:
					ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Highest;
					ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
					break;
				case FrequencyConversionMethod.Lowest:
					ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Lowest;
					ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
					break;
				case FrequencyConversionMethod.Average:
					ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Average;
					ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
					break;
				}

				((IManuscriptPropertiesState)this).HasUnsavedProperties = true;
				// Resetting to Auto makes a repeated call a no-op and stops the obsolete value
				// from being copied or stored again.
				m_frequencyConversionMethod = FrequencyConversionMethod.Auto;
			}
		}

		/// <summary>
		/// A null target throws. A target that is some other ChannelsPropertiesBase subtype
		/// receives only the base channel data, because the cast below yields null and the method
		/// returns.
		/// </summary>
		public override void ApplyTo(
			ChannelsPropertiesBase<SeriesListInputChannelProperties> target,
			IRecordFactory recordFactory,
			Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			base.ApplyTo(target, recordFactory, filter);

			var targetProperties = target as SeriesListInputProperties;
			if (targetProperties == null)
				return;

			// The filter receives this source object and the property name. A null filter includes
			// every property. The names are literals, so they must be kept in step with the
			// property names if those are renamed.
			bool Include(string name) => filter == null || filter(this, name);

			if (Include("ConversionMode"))
				targetProperties.ConversionMode = ConversionMode;
			if (Include("UseLegacyCurrencyConversionMethod"))
				targetProperties.UseLegacyCurrencyConversionMethod = UseLegacyCurrencyConversionMethod;
			if (Include("MissingValueMethod"))
				targetProperties.MissingValueMethod = MissingValueMethod;
			// On a source that has been through DoneSettingPropertiesFromSet, this value is Auto,
			// so only the directional methods carry a real choice.
			if (Include("FrequencyConversionMethod"))
				targetProperties.FrequencyConversionMethod = FrequencyConversionMethod;
			if (Include("ToLowerFrequencyConversionMethod"))
				targetProperties.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod;
			if (Include("PartialPeriodsMethod"))
				targetProperties.PartialPeriodsMethod = PartialPeriodsMethod;
			if (Include("ToHigherFrequencyConversionMethod"))
				targetProperties.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod;
			if (Include("CurrencyConversionMethod"))
				targetProperties.CurrencyConversionMethod = CurrencyConversionMethod;
		}

		/// <summary>
		/// Hands ManuscriptUtilities the
		/// ChannelsPropertiesBase&lt;SeriesListInputChannelProperties&gt; type rather than
		/// SeriesListInputProperties.
		/// </summary>
		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase store,
			IReadOnlyDictionary<string, DocumentVariable> variables,
			IConverter converter)
		{
			ManuscriptUtilities.ApplyVariables(typeof(ChannelsPropertiesBase<SeriesListInputChannelProperties>), store, variables, converter);
		}

		protected override void LoadRecordFromStoreGenerated(
			ManuscriptPropertiesBase store,
			IConverter converter,
			IRecordFactory factory)
		{
			// The base channel data is loaded first; then each own property is resolved in turn
			// before the legacy migration runs.
			base.LoadRecordFromStoreGenerated(store, converter, factory);

			// Each fallback matches the Default given in the property's ManuscriptProperty
			// attribute; for example, a missing ConversionMode becomes AllSeries.
			LoadProperty<SeriesListConversionMode>(store, converter, "ConversionMode",
				value => ConversionMode = value, () => SeriesListConversionMode.AllSeries);
			LoadProperty<bool>(store, converter, "UseLegacyCurrencyConversionMethod",
				value => UseLegacyCurrencyConversionMethod = value, () => false);
			LoadProperty<MissingValueMethod>(store, converter, "MissingValueMethod",
				value => MissingValueMethod = value, () => MissingValueMethod.Auto);
			// The attribute default is a ToLowerFrequencyConversionMethod value, so the fallback
			// converts ToLowerFrequencyConversionMethod.Auto into FrequencyConversionMethod
			// through the converter.
			LoadProperty<FrequencyConversionMethod>(store, converter, "FrequencyConversionMethod",
				value => FrequencyConversionMethod = value,
				() => ConverterExtensions.ChangeType<FrequencyConversionMethod>(converter, ToLowerFrequencyConversionMethod.Auto));
			LoadProperty<ToLowerFrequencyConversionMethod>(store, converter, "ToLowerFrequencyConversionMethod",
				value => ToLowerFrequencyConversionMethod = value, () => ToLowerFrequencyConversionMethod.Auto);
			LoadProperty<PartialPeriodsToLowerMethod>(store, converter, "PartialPeriodsMethod",
				value => PartialPeriodsMethod = value, () => PartialPeriodsToLowerMethod.None);
			LoadProperty<ToHigherFrequencyConversionMethod>(store, converter, "ToHigherFrequencyConversionMethod",
				value => ToHigherFrequencyConversionMethod = value, () => ToHigherFrequencyConversionMethod.Auto);
			LoadProperty<CurrencyConversionMethod>(store, converter, "CurrencyConversionMethod",
				value => CurrencyConversionMethod = value, () => CurrencyConversionMethod.Auto);

			((IManuscriptPropertiesState)this).DoneSettingPropertiesFromSet();
		}

		/// <summary>
		/// Resolves one property in order: stored value, then a default declared through
		/// IPropertyDefault, then the fallback. For example, with no stored value and this object
		/// not implementing IPropertyDefault, setter(fallback()) runs. A value already of type T is
		/// passed through; any other value goes through ConverterExtensions.ChangeType.
		/// </summary>
		private void LoadProperty<T>(
			ManuscriptPropertiesBase store,
			IConverter converter,
			string name,
			Action<T> setter,
			Func<T> fallback)
		{
			object value = store.GetPropertyObject(name);
			if (value == null)
			{
				// Only used when the store has no value; an object that does not implement
				// IPropertyDefault always ends up using the fallback.
				var defaults = this as IPropertyDefault;
				if (defaults == null || !defaults.HasDefaultValue(name))
				{
					setter(fallback());
					return;
				}

				value = defaults.GetDefaultValue(name);
				// A declared default of null means the setter is not called at all, so the
				// property keeps whatever value it already had.
				if (value == null)
					return;
			}

			// The type test avoids a converter round trip when the store already holds the right
			// type, such as a bool for UseLegacyCurrencyConversionMethod.
			if (value is T typedValue)
				setter(typedValue);
			else
				setter(ConverterExtensions.ChangeType<T>(converter, value));
		}

		/// <summary>
		/// Explicitly initialised to Auto to match its attribute default; the other backing fields
		/// start at their type's default value.
		/// </summary>
		private MissingValueMethod m_missingValueMethod = MissingValueMethod.Auto;
	}
}
