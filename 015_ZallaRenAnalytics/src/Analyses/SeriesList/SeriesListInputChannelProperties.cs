/*
 * Holds one series list input channel's settings: name, revision, missing value handling,
 * frequency and currency conversion, and a nested forecast. Every setter that goes through
 * UpdateProperty raises a change event only when it has a value to store.
 * FrequencyConversionMethod is a single obsolete setting that DoneSettingPropertiesFromSet
 * translates once into the separate to-lower and to-higher methods. That call also marks
 * HasUnsavedProperties and resets the obsolete field to Auto. It is meant to run after all
 * properties have been set, so that its translation overwrites any to-lower or to-higher values
 * loaded earlier.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListInputChannelProperties : PropertyChangedBase, IManuscriptPropertiesState
    {
        /// <summary>
        /// Marked as this channel's id for the manuscript machinery. It is a plain auto-property
        /// with no change event.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        private string m_primaryName;
        private Revision? m_revision;

        [ManuscriptProperty("Primary name")]
        public string PrimaryName
        {
            get => m_primaryName;
            set => UpdateProperty(ref m_primaryName, value);
        }

        [ManuscriptProperty("Revision")]
        public Revision? Revision
        {
            get => m_revision;
            set => UpdateProperty(ref m_revision, value);
        }

        /// <summary>
        /// Starts at Auto, the same value the attribute declares as its default.
        /// </summary>
        private MissingValueMethod m_missingValueMethod = MissingValueMethod.Auto;
        [ManuscriptProperty("Missing value method", Default = MissingValueMethod.Auto)]
        public MissingValueMethod MissingValueMethod
        {
            get => m_missingValueMethod;
            set => UpdateProperty(ref m_missingValueMethod, value);
        }

        /// <summary>
        /// With no initializer this holds the enum's zero member. DoneSettingPropertiesFromSet acts
        /// on it only when that value differs from Auto.
        /// </summary>
        private FrequencyConversionMethod m_frequencyConversionMethod;

        [ManuscriptProperty("Frequency conversion method", Default = ToLowerFrequencyConversionMethod.Auto)]
        [System.Obsolete("FrequencyConversionMethod should no longer be used. Use ToLowerFrequencyConversionMethod/ToHigherFrequencyConversionMethod instead.")]
        public FrequencyConversionMethod FrequencyConversionMethod
        {
            get => m_frequencyConversionMethod;
            set => UpdateProperty(ref m_frequencyConversionMethod, value);
        }

        private ToLowerFrequencyConversionMethod m_toLowerFrequencyConversionMethod;

        [ManuscriptProperty("To lower frequency conversion method", Default = ToLowerFrequencyConversionMethod.Auto)]
        public ToLowerFrequencyConversionMethod ToLowerFrequencyConversionMethod
        {
            get => m_toLowerFrequencyConversionMethod;
            set => UpdateProperty(ref m_toLowerFrequencyConversionMethod, value);
        }

        private PartialPeriodsToLowerMethod m_partialPeriodsMethod;

        [ManuscriptProperty("Partial periods method", Default = PartialPeriodsToLowerMethod.None)]
        public PartialPeriodsToLowerMethod PartialPeriodsMethod
        {
            get => m_partialPeriodsMethod;
            set => UpdateProperty(ref m_partialPeriodsMethod, value);
        }

        private ToHigherFrequencyConversionMethod m_toHigherFrequencyConversionMethod;

        [ManuscriptProperty("To higher frequency conversion method", Default = ToHigherFrequencyConversionMethod.Auto)]
        public ToHigherFrequencyConversionMethod ToHigherFrequencyConversionMethod
        {
            get => m_toHigherFrequencyConversionMethod;
            set => UpdateProperty(ref m_toHigherFrequencyConversionMethod, value);
        }

        private CurrencyConversionMethod m_currencyConversionMethod;

        [ManuscriptProperty("Currency conversion method", Default = CurrencyConversionMethod.Auto)]
        public CurrencyConversionMethod CurrencyConversionMethod
        {
            get => m_currencyConversionMethod;
            set => UpdateProperty(ref m_currencyConversionMethod, value);
        }

        /// <summary>
        /// Get-only and created with the object, so nested values are written into this one
        /// SeriesForecast instance.
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesForecast Forecast { get; } = new SeriesForecast();

        /// <summary>
        /// Carries no Manuscript attribute, unlike the settings above.
        /// </summary>
        public bool IsExchangeRate { get; set; }

        /// <summary>
        /// Set to true when an obsolete frequency value has been translated. Nothing here clears
        /// it.
        /// </summary>
        public bool HasUnsavedProperties { get; set; }

        /// <summary>
        /// Translates the obsolete single frequency method into the two directional methods through
        /// their property setters, so both of them raise change events.
        /// </summary>
        public void DoneSettingPropertiesFromSet()
        {
            // Auto means there is nothing to translate. Because the field is reset to Auto below,
            // a second call does nothing.
            if (m_frequencyConversionMethod != FrequencyConversionMethod.Auto)
            {
                // A value with no case here leaves both directional methods untouched, yet still
                // marks the channel unsaved and resets the field.
                switch (m_frequencyConversionMethod)
                {
                    case FrequencyConversionMethod.Last:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Last;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
                        break;
                    case FrequencyConversionMethod.First:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.First;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
                        break;
                    // Flow is the only case whose to-higher method becomes Distribute. For
                    // example, Flow gives Flow going lower and Distribute going higher.
                    case FrequencyConversionMethod.Flow:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Flow;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Distribute;
                        break;
                    // The percentage-change cases map both directions to the same-named method,
                    // while the remaining cases pair with Same going higher.
                    case FrequencyConversionMethod.PercentageChange:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.PercentageChange;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.PercentageChange;
                        break;
                    case FrequencyConversionMethod.ConditionalPercentageChange:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.ConditionalPercentageChange;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.ConditionalPercentageChange;
                        break;
                    case FrequencyConversionMethod.Highest:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Highest;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
                        break;
                    case FrequencyConversionMethod.Lowest:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Lowest;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
                        break;
                    case FrequencyConversionMethod.Average:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Average;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
                        break;
                }
                HasUnsavedProperties = true;
                // Writing the field directly bypasses UpdateProperty, so no change event is raised
                // for the obsolete property.
                m_frequencyConversionMethod = FrequencyConversionMethod.Auto;
            }
        }
    }
}
