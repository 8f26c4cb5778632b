/*
 * Holds the list-wide input settings for a series list: conversion mode, the channel collection, a
 * legacy currency flag, and the same missing value, frequency and currency choices that each
 * channel has. InLegacyMode combines the flag and the conversion mode into one derived test.
 * DoneSettingPropertiesFromSet applies the obsolete frequency translation at list level: it sets
 * the two directional methods, marks the object unsaved, and resets the obsolete field. Each
 * channel in Channels carries its own copy of these settings and runs its own translation.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListInputProperties : PropertyChangedBase, IManuscriptPropertiesState
    {
        private SeriesListConversionMode m_conversionMode;

        [ManuscriptProperty("Conversion mode", Default = SeriesListConversionMode.AllSeries)]
        public SeriesListConversionMode ConversionMode
        {
            get => m_conversionMode;
            set => UpdateProperty(ref m_conversionMode, value);
        }

        /// <summary>
        /// Get-only, so channels are added to and removed from this one collection. Anything
        /// listening to the collection sees those changes through ObservableCollection's events.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<SeriesListInputChannelProperties> Channels { get; } = new ObservableCollection<SeriesListInputChannelProperties>();

        private bool m_useLegacyCurrencyConversionMethod;

        [ManuscriptProperty("Use Legacy currency conversion", Default = false)]
        public bool UseLegacyCurrencyConversionMethod
        {
            get => m_useLegacyCurrencyConversionMethod;
            set => UpdateProperty(ref m_useLegacyCurrencyConversionMethod, value);
        }

        /// <summary>
        /// True only when both conditions hold. For example, legacy currency with AllSeries gives
        /// false, and legacy currency with PerSeries gives true. It is computed on each read and
        /// raises no change event of its own.
        /// </summary>
        public bool InLegacyMode => UseLegacyCurrencyConversionMethod && ConversionMode == SeriesListConversionMode.PerSeries;


        /// <summary>
        /// Initialized to Auto to match the declared default.
        /// </summary>
        private MissingValueMethod m_missingValueMethod = MissingValueMethod.Auto;
        [ManuscriptProperty("Missing value method", Default = MissingValueMethod.Auto)]
        public MissingValueMethod MissingValueMethod
        {
            get => m_missingValueMethod;
            set => UpdateProperty(ref m_missingValueMethod, value);
        }

        /// <summary>
        /// This uninitialized field starts at the enum's zero member, and the translation below
        /// runs only if that is not Auto.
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
        /// Only DoneSettingPropertiesFromSet sets this, to true; nothing here resets it.
        /// </summary>
        public bool HasUnsavedProperties { get; set; }

        /// <summary>
        /// Runs the same mapping as the per-channel translation, applied to the list-level
        /// properties. It is idempotent because the obsolete field ends as Auto.
        /// </summary>
        public void DoneSettingPropertiesFromSet()
        {
            // A value of Auto, including after an earlier call, skips the whole block.
            if (m_frequencyConversionMethod != FrequencyConversionMethod.Auto)
            {
                // An unlisted value still reaches the flagging and reset below, with both
                // directional methods unchanged.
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
                    // Flow alone pairs with Distribute when converting to a higher frequency.
                    case FrequencyConversionMethod.Flow:
                        this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Flow;
                        this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Distribute;
                        break;
                    // Both percentage-change variants use the same method in both directions.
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
                // The direct field write skips UpdateProperty and its change event for the
                // obsolete property.
                m_frequencyConversionMethod = FrequencyConversionMethod.Auto;
            }
        }
    }
}
