
/*
 * Keeps the settings that say how one series in a series list is read: its name, optional
 * revision, missing-value handling, frequency and currency conversion methods, and a nested
 * forecast. Every setter routes through the inherited UpdateProperty with the property's name.
 * ApplyTo copies these values into another instance, asking an optional filter about each
 * property, and applies the nested Forecast in place. LoadRecordFromStoreGenerated fills the
 * properties from a property store, then fills Forecast from its sub-store, and finally calls
 * DoneSettingPropertiesFromSet. That last call turns the obsolete single FrequencyConversionMethod
 * into the two direction-specific methods, so it has to run after everything else is loaded.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using ZallaRen.Common.Entities;

    using ZallaRen.Common.Extensions;
    #endregion

    /// <summary>
    /// Determines generic channel properties for series.
    /// </summary>
    /// <remarks>Each series in a series list has a corresponding <see cref="AnalysisChannelProperties"/> instance.
    /// All of these properties that specify how this series is used.</remarks>
	public class SeriesListInputChannelProperties : ChannelIdPropertiesBase, IManuscriptPropertiesState, IGeneratedApplyProperties<SeriesListInputChannelProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Backing fields for the enum properties. This one holds the obsolete combined method,
        /// which DoneSettingPropertiesFromSet reads and then resets to Auto.
        /// </summary>
        private FrequencyConversionMethod m_frequencyConversionMethod;
        private ToLowerFrequencyConversionMethod m_toLowerFrequencyConversionMethod;
        private ToHigherFrequencyConversionMethod m_toHigherFrequencyConversionMethod;
        private PartialPeriodsToLowerMethod m_partialPeriodsMethod;
        private CurrencyConversionMethod m_currencyConversionMethod;
        /// <summary>
        /// This is the only backing field with an initializer. The others start at their enum's
        /// default value until a setter or a load assigns them. Auto here matches the attribute
        /// default and the load fallback for this property.
        /// </summary>
        private MissingValueMethod m_missingValueMethod = MissingValueMethod.Auto;

        /// <summary>
        /// Gets or sets the name of the series.  This is a name that is intended to refer
        /// to the series' global use -- independent of any particular analysis.
        /// </summary>
        /// <value>
        /// The series' primary name.
        /// </value>
        [ManuscriptProperty("Primary name")]
        public required string PrimaryName
        {
            get
            {
                return m_primaryName;
            }
            set
            {
                // The name string passed to UpdateProperty is the same text that
                // LoadRecordFromStoreGenerated uses as the store key, so a rename must change
                // both.
                UpdateProperty(ref m_primaryName, value, "PrimaryName");
            }
        }
        /// <summary>
        /// Declared after its property. LoadRecordFromStoreGenerated can still set it to null even
        /// though the property is marked required.
        /// </summary>
        private string m_primaryName;

        /// <summary>
        /// Gets or sets the (optional) revision id of the series.
        /// </summary>
        [ManuscriptProperty("Revision")]
		public Revision? Revision
        {
            get
            {
                return m_revision;
            }
            set
            {
                UpdateProperty(ref m_revision, value, "Revision");
            }
        }
        private Revision? m_revision;

        /// <summary>
        /// The Default in the attribute matches both the field initializer and the hardcoded
        /// fallback in LoadRecordFromStoreGenerated. Change all three together.
        /// </summary>
        [ManuscriptProperty("Missing value method", Default = MissingValueMethod.Auto)]
		public MissingValueMethod MissingValueMethod
		{
			get
			{
				return m_missingValueMethod;
			}
			set
			{
                UpdateProperty(ref m_missingValueMethod, value, "MissingValueMethod");
			}
		}

        /// <summary>
        /// The attribute default is written as a ToLowerFrequencyConversionMethod value even though
        /// the property type is FrequencyConversionMethod. The load fallback does the same thing
        /// through the converter. A non-Auto value only lasts until DoneSettingPropertiesFromSet
        /// translates it.
        /// </summary>
        [ManuscriptProperty("Frequency conversion method", Default = ToLowerFrequencyConversionMethod.Auto)]
		[Obsolete("FrequencyConversionMethod should no longer be used. Use ToLowerFrequencyConversionMethod/ToHigherFrequencyConversionMethod instead.")]
        public FrequencyConversionMethod FrequencyConversionMethod
        {
            get
            {
                return m_frequencyConversionMethod;
            }
            set
            {
                UpdateProperty(ref m_frequencyConversionMethod, value, "FrequencyConversionMethod");
            }
        }

        /// <summary>
        /// Determines the method used when converting this series to a lower frequency.
        /// </summary>
        [ManuscriptProperty("To lower frequency conversion method", Default = ToLowerFrequencyConversionMethod.Auto)]       
        public ToLowerFrequencyConversionMethod ToLowerFrequencyConversionMethod
        {
            get
            {
                return m_toLowerFrequencyConversionMethod;
            }
            set
            {
                UpdateProperty(ref m_toLowerFrequencyConversionMethod, value, "ToLowerFrequencyConversionMethod");
            }
        }

        /// <summary>
        /// Determines how to handle series with partial periods (that is a higher frequency series
        /// that does not fit evenly into the lower frequency and yet has the start or the end of the
        /// requested range in the middle of a lower period.
        /// </summary>
        [ManuscriptProperty("Partial periods method", Default = PartialPeriodsToLowerMethod.None)]
        public PartialPeriodsToLowerMethod PartialPeriodsMethod
        {
            get
            {
                return m_partialPeriodsMethod;
            }
            set
            {
                UpdateProperty(ref m_partialPeriodsMethod, value, "PartialPeriodsMethod");
            }
        }

        /// <summary>
        /// Determines the method used when converting this series to a higher frequency.
        /// </summary>
        [ManuscriptProperty("To higher frequency conversion method", Default = ToHigherFrequencyConversionMethod.Auto)]
        public ToHigherFrequencyConversionMethod ToHigherFrequencyConversionMethod
        {
            get
            {
                return m_toHigherFrequencyConversionMethod;
            }
            set
            {
                UpdateProperty(ref m_toHigherFrequencyConversionMethod, value, "ToHigherFrequencyConversionMethod");
            }
        }

        /// <summary>
        /// Auto here is also the hardcoded value that LoadRecordFromStoreGenerated uses when
        /// neither the store nor an IPropertyDefault supplies one.
        /// </summary>
        [ManuscriptProperty("Currency conversion method", Default = CurrencyConversionMethod.Auto)]        
        public CurrencyConversionMethod CurrencyConversionMethod
        {
            get
            {
                return m_currencyConversionMethod;
            }
            set
            {
                UpdateProperty(ref m_currencyConversionMethod, value, "CurrencyConversionMethod");
            }
        }

        /// <summary>
        /// Determines how to forecast a series.  This is used when there are extra, unknown
        /// values on the series' source.  For example, when performing an analysis where
        /// the history ends in 1995, but the input database extends to 2000, this determines
        /// the mechanism for forecasting those input values to the end of the database (and
        /// priming the history calculations).
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesForecast Forecast { get; } = new SeriesForecast();

        /// <summary>
        /// Determines whether this series refers to an exchange rate series or not.  If
        /// <see langword="true"/> then this series will be used as a source for exchange
        /// rates.
        /// </summary>
        public bool IsExchangeRate { get; set; }

        /// <summary>
        /// Within this class, only DoneSettingPropertiesFromSet sets this to true, when it
        /// translates a legacy frequency method. It means the in-memory values now differ from what
        /// was loaded. Neither this flag nor IsExchangeRate is copied by ApplyTo or read from the
        /// store.
        /// </summary>
        public bool HasUnsavedProperties { get; set; } = false;

        /// <summary>
        /// Translates the obsolete combined method into a ToLower/ToHigher pair, then clears it.
        /// For example, a stored Flow becomes ToLower Flow and ToHigher Distribute; the legacy
        /// field goes back to Auto and HasUnsavedProperties becomes true. Calling it a second time
        /// does nothing, because the guard then sees Auto. A non-Auto value that matches no case
        /// still clears the field and raises the flag, but leaves the two directional methods as
        /// they were.
        /// </summary>
        public void DoneSettingPropertiesFromSet()
        {
            // Auto means there is nothing to migrate. In that case the directional values loaded
            // from the store stay as they are.
            if (m_frequencyConversionMethod != FrequencyConversionMethod.Auto)
            {
                switch (m_frequencyConversionMethod)
                {
                    case FrequencyConversionMethod.Last:
                        ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Last;
                        // Last, First, Highest, Lowest and Average only describe how to collapse
                        // periods into fewer. So going to a higher frequency keeps the value Same.
                        // Flow and the two percentage-change methods get matching higher-frequency
                        // methods instead.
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

				// The reset below writes the field directly, so UpdateProperty is not called for
				// it. The two directional setters above do go through UpdateProperty.
				HasUnsavedProperties = true;
				m_frequencyConversionMethod = FrequencyConversionMethod.Auto;
            }
        }

        /// <summary>
        /// Runs once for the type, before its first use. It hands ApplyVariablesGenerated to
        /// ManuscriptUtilities, keyed by this type.
        /// </summary>
        static SeriesListInputChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesListInputChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Non-generic entry point. A target of another type throws InvalidCastException at the
        /// cast. A null target passes the cast and then reaches the null check in ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
        {
            ApplyTo((SeriesListInputChannelProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Copy settings from this class to the target object.
        /// </summary>
        /// <param name="target">Object to copy settings to.</param>
        /// <param name="filter">Optional filter to determine which properties to copy.</param>
        public virtual void ApplyTo(SeriesListInputChannelProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            // The target is checked before any property is copied, so a null target never leaves a
            // half-applied state.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // Apply all normal properties
            {
                // The filter is given the source instance and the property name. A null filter
                // copies every property. A filter that returns false leaves the target's current
                // value in place.
                if ((filter == null) || filter.Invoke(this, nameof(PrimaryName)))
                {
                    target.PrimaryName = this.PrimaryName;
                }
                if ((filter == null) || filter.Invoke(this, nameof(Revision)))
                {
                    target.Revision = this.Revision;
                }
                if ((filter == null) || filter.Invoke(this, nameof(MissingValueMethod)))
                {
                    target.MissingValueMethod = this.MissingValueMethod;
                }
                if ((filter == null) || filter.Invoke(this, nameof(FrequencyConversionMethod)))
                {
                    // The legacy value is copied as is, and nothing is translated here. A target
                    // that receives a non-Auto value keeps it until its own
                    // DoneSettingPropertiesFromSet runs.
                    target.FrequencyConversionMethod = this.FrequencyConversionMethod;
                }
                if ((filter == null) || filter.Invoke(this, nameof(ToLowerFrequencyConversionMethod)))
                {
                    target.ToLowerFrequencyConversionMethod = this.ToLowerFrequencyConversionMethod;
                }
                if ((filter == null) || filter.Invoke(this, nameof(PartialPeriodsMethod)))
                {
                    target.PartialPeriodsMethod = this.PartialPeriodsMethod;
                }
                if ((filter == null) || filter.Invoke(this, nameof(ToHigherFrequencyConversionMethod)))
                {
                    target.ToHigherFrequencyConversionMethod = this.ToHigherFrequencyConversionMethod;
                }
                if ((filter == null) || filter.Invoke(this, nameof(CurrencyConversionMethod)))
                {
                    target.CurrencyConversionMethod = this.CurrencyConversionMethod;
                }
            }

            // Apply nested properties
            {
                // Forecast has no setter, so it cannot be replaced. Its settings are pushed into
                // the target's existing instance instead, passing the same record factory and
                // filter along.
                if ((filter == null) || filter.Invoke(this, nameof(Forecast)))
                {
                    var sourceValue = this.Forecast;
                    // The property initializer creates Forecast at construction, so these null
                    // checks can only fire if that instance is somehow missing.
                    if (sourceValue == null)
                    {
                        throw new ArgumentException("Nested property 'Forecast' in source must not be null.");
                    }

                    var targetValue = target.Forecast;
                    if (targetValue == null)
                    {
                        throw new ArgumentException("Nested target property 'Forecast' must not be null because it does not have a setter.");
                    }

                    ManuscriptUtilities.ApplyProperties2<SeriesForecast>(sourceValue, targetValue, recordFactory, filter);
                }
            }

        }

        /// <summary>
        /// Only the nested Forecast takes document variables here. If the store has no nested
        /// Forecast entry, the method does nothing.
        /// </summary>
        static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Variables are applied using the SeriesForecast type. The nested store that results
            // is then written back under the Forecast key, so later reads see the substituted
            // values.
            if (__store.TryGetNestedProperty("Forecast", out var nestedProperty))
            {
                // Process nested property
                nestedProperty.ApplyVariables(typeof(SeriesForecast), __variables, __converter);
                __store.StoreProperty("Forecast", nestedProperty.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Forwards to a protected virtual method, so a subclass can change how loading works while
        /// the interface entry stays the same.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

        /// <summary>
        /// Each property is resolved in three tiers: the store's value, then an IPropertyDefault
        /// default, then a hardcoded fallback. A stored value that already has the property's type
        /// is assigned directly; any other non-null value goes through the converter. For example,
        /// if the store has no CurrencyConversionMethod and there is no IPropertyDefault, the
        /// result is Auto. Properties are loaded in declaration order, so the legacy frequency
        /// value is set before the two directional ones.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Load normal properties
            {
                var value = __store.GetPropertyObject("PrimaryName");
                if (value != null)
                {
                    if (value is string value_string)
                    {
                        this.PrimaryName = value_string;
                    }
                    else
                    {
                        this.PrimaryName = __converter.ChangeType<string>(value);
                    }
                }
                else if ((this as IPropertyDefault) is IPropertyDefault pd0 && pd0.HasDefaultValue("PrimaryName"))
                {
                    var pd0_value = pd0.GetDefaultValue("PrimaryName");

                    if (pd0_value is string pd0_value_string)
                    {
                        this.PrimaryName = pd0_value_string;
                    }
                    else if (pd0_value != null)
                    {
                        this.PrimaryName = __converter.ChangeType<string>(pd0_value);
                    }
                    else
                    {
                        // A null default clears PrimaryName. For the value-typed properties below,
                        // a null default assigns nothing, and the property keeps whatever value it
                        // held before the load.
                        this.PrimaryName = null;
                    }
                }
                else
                {
                    // With neither a stored value nor a default, the name becomes null despite the
                    // required modifier. Code that reads PrimaryName after a load has to allow for
                    // that.
                    this.PrimaryName = null;
                }
            }
            {
                var value = __store.GetPropertyObject("Revision");
                if (value != null)
                {
                    if (value is Revision value_Revision)
                    {
                        this.Revision = value_Revision;
                    }
                    else
                    {
                        this.Revision = __converter.ChangeType<Revision?>(value);
                    }
                }
                else if ((this as IPropertyDefault) is IPropertyDefault pd1 && pd1.HasDefaultValue("Revision"))
                {
                    // The default tier has no final else for Revision, so a null default leaves
                    // the current revision unchanged rather than clearing it.
                    var pd1_value = pd1.GetDefaultValue("Revision");

                    if (pd1_value is Revision pd1_value_Revision)
                    {
                        this.Revision = pd1_value_Revision;
                    }
                    else if (pd1_value != null)
                    {
                        this.Revision = __converter.ChangeType<Revision?>(pd1_value);
                    }
                }
                else
                {
                    // The Revision fallback is built by the converter's CreateType, not by a
                    // literal.
                    this.Revision = (Revision?) __converter.CreateType(typeof(Revision?));
                }
            }
            {
                var value = __store.GetPropertyObject("MissingValueMethod");
                if (value != null)
                {
                    if (value is MissingValueMethod value_MissingValueMethod)
                    {
                        this.MissingValueMethod = value_MissingValueMethod;
                    }
                    else
                    {
                        this.MissingValueMethod = __converter.ChangeType<MissingValueMethod>(value);
                    }
                }
                else if ((this as IPropertyDefault) is IPropertyDefault pd2 && pd2.HasDefaultValue("MissingValueMethod"))
                {
                    var pd2_value = pd2.GetDefaultValue("MissingValueMethod");

                    if (pd2_value is MissingValueMethod pd2_value_MissingValueMethod)
                    {
                        this.MissingValueMethod = pd2_value_MissingValueMethod;
                    }
                    else if (pd2_value != null)
                    {
                        this.MissingValueMethod = __converter.ChangeType<MissingValueMethod>(pd2_value);
                    }
                }
                else
                {
                    this.MissingValueMethod = MissingValueMethod.Auto;
                }
            }
            {
                // The legacy value loaded here is not applied right away. ToLower and ToHigher are
                // then loaded from their own keys, and the final DoneSettingPropertiesFromSet call
                // overwrites both if this value is non-Auto.
                var value = __store.GetPropertyObject("FrequencyConversionMethod");
                if (value != null)
                {
                    if (value is FrequencyConversionMethod value_FrequencyConversionMethod)
                    {
                        this.FrequencyConversionMethod = value_FrequencyConversionMethod;
                    }
                    else
                    {
                        this.FrequencyConversionMethod = __converter.ChangeType<FrequencyConversionMethod>(value);
                    }
                }
                else if ((this as IPropertyDefault) is IPropertyDefault pd3 && pd3.HasDefaultValue("FrequencyConversionMethod"))
                {
                    var pd3_value = pd3.GetDefaultValue("FrequencyConversionMethod");

                    if (pd3_value is FrequencyConversionMethod pd3_value_FrequencyConversionMethod)
                    {
                        this.FrequencyConversionMethod = pd3_value_FrequencyConversionMethod;
                    }
                    else if (pd3_value != null)
                    {
                        this.FrequencyConversionMethod = __converter.ChangeType<FrequencyConversionMethod>(pd3_value);
                    }
                }
                else
                {
                    // The fallback is the ToLowerFrequencyConversionMethod Auto member, run
                    // through the converter to get this property's enum type. It matches the
                    // attribute's Default.
                    this.FrequencyConversionMethod = __converter.ChangeType<FrequencyConversionMethod>(ToLowerFrequencyConversionMethod.Auto);
                }
            }
            {
                var value = __store.GetPropertyObject("ToLowerFrequencyConversionMethod");
                if (value != null)
                {
                    if (value is ToLowerFrequencyConversionMethod value_ToLowerFrequencyConversionMethod)
                    {
                        this.ToLowerFrequencyConversionMethod = value_ToLowerFrequencyConversionMethod;
                    }
                    else
                    {
                        this.ToLowerFrequencyConversionMethod = __converter.ChangeType<ToLowerFrequencyConversionMethod>(value);
                    }
                }
                else if ((this as IPropertyDefault) is IPropertyDefault pd4 && pd4.HasDefaultValue("ToLowerFrequencyConversionMethod"))
                {
                    var pd4_value = pd4.GetDefaultValue("ToLowerFrequencyConversionMethod");

                    if (pd4_value is ToLowerFrequencyConversionMethod pd4_value_ToLowerFrequencyConversionMethod)
                    {
                        this.ToLowerFrequencyConversionMethod = pd4_value_ToLowerFrequencyConversionMethod;
                    }
                    else if (pd4_value != null)
                    {
                        this.ToLowerFrequencyConversionMethod = __converter.ChangeType<ToLowerFrequencyConversionMethod>(pd4_value);
                    }
                }
                else
                {
                    // The hardcoded fallbacks for the two directional methods are Auto, and the
                    // fallback for PartialPeriodsMethod below is None. Each matches the Default in
                    // the attribute on its property.
                    this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Auto;
                }
            }
            {
                var value = __store.GetPropertyObject("PartialPeriodsMethod");
                if (value != null)
                {
                    // The enum type, PartialPeriodsToLowerMethod, differs from the property name.
                    // The store key is the property name.
                    if (value is PartialPeriodsToLowerMethod value_PartialPeriodsMethod)
                    {
                        this.PartialPeriodsMethod = value_PartialPeriodsMethod;
                    }
                    else
                    {
                        this.PartialPeriodsMethod = __converter.ChangeType<PartialPeriodsToLowerMethod>(value);
                    }
                }
                else if ((this as IPropertyDefault) is IPropertyDefault pd5 && pd5.HasDefaultValue("PartialPeriodsMethod"))
                {
                    var pd5_value = pd5.GetDefaultValue("PartialPeriodsMethod");

                    if (pd5_value is PartialPeriodsToLowerMethod pd5_value_PartialPeriodsMethod)
                    {
                        this.PartialPeriodsMethod = pd5_value_PartialPeriodsMethod;
                    }
                    else if (pd5_value != null)
                    {
                        this.PartialPeriodsMethod = __converter.ChangeType<PartialPeriodsToLowerMethod>(pd5_value);
                    }
                }
                else
                {
                    this.PartialPeriodsMethod = PartialPeriodsToLowerMethod.None;
                }
            }
            {
                var value = __store.GetPropertyObject("ToHigherFrequencyConversionMethod");
                if (value != null)
                {
                    if (value is ToHigherFrequencyConversionMethod value_ToHigherFrequencyConversionMethod)
                    {
                        this.ToHigherFrequencyConversionMethod = value_ToHigherFrequencyConversionMethod;
                    }
                    else
                    {
                        this.ToHigherFrequencyConversionMethod = __converter.ChangeType<ToHigherFrequencyConversionMethod>(value);
                    }
                }
                else if ((this as IPropertyDefault) is IPropertyDefault pd6 && pd6.HasDefaultValue("ToHigherFrequencyConversionMethod"))
                {
                    var pd6_value = pd6.GetDefaultValue("ToHigherFrequencyConversionMethod");

                    if (pd6_value is ToHigherFrequencyConversionMethod pd6_value_ToHigherFrequencyConversionMethod)
                    {
                        this.ToHigherFrequencyConversionMethod = pd6_value_ToHigherFrequencyConversionMethod;
                    }
                    else if (pd6_value != null)
                    {
                        this.ToHigherFrequencyConversionMethod = __converter.ChangeType<ToHigherFrequencyConversionMethod>(pd6_value);
                    }
                }
                else
                {
                    this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Auto;
                }
            }
            {
                var value = __store.GetPropertyObject("CurrencyConversionMethod");
                if (value != null)
                {
                    if (value is CurrencyConversionMethod value_CurrencyConversionMethod)
                    {
                        this.CurrencyConversionMethod = value_CurrencyConversionMethod;
                    }
                    else
                    {
                        this.CurrencyConversionMethod = __converter.ChangeType<CurrencyConversionMethod>(value);
                    }
                }
                else if ((this as IPropertyDefault) is IPropertyDefault pd7 && pd7.HasDefaultValue("CurrencyConversionMethod"))
                {
                    var pd7_value = pd7.GetDefaultValue("CurrencyConversionMethod");

                    if (pd7_value is CurrencyConversionMethod pd7_value_CurrencyConversionMethod)
                    {
                        this.CurrencyConversionMethod = pd7_value_CurrencyConversionMethod;
                    }
                    else if (pd7_value != null)
                    {
                        this.CurrencyConversionMethod = __converter.ChangeType<CurrencyConversionMethod>(pd7_value);
                    }
                }
                else
                {
                    this.CurrencyConversionMethod = CurrencyConversionMethod.Auto;
                }
            }

            // Load nested properties
            {
                // The Forecast entry is expected to be an ImmutableSearchTree. If it is missing or
                // of another type, an empty tree is used, so Forecast loads from an empty store
                // instead of being skipped.
                var __subTree = __store.GetPropertyObject("Forecast");
                var nested = __subTree as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var propertyValue = this.Forecast;
                if (propertyValue != null)
                {
                    // The sub-tree is wrapped in an AnalysisChannelProperties named Forecast, and
                    // the record is loaded into the existing Forecast instance, which has no
                    // setter, with the same converter and factory.
                    var nestedPropertyStore = new AnalysisChannelProperties("Forecast", nested ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    nestedPropertyStore.LoadRecord(propertyValue, __converter, __factory);
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
    }
}
