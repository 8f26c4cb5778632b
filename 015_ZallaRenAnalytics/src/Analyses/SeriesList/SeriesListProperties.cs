/*
 * Holds the top-level settings of a series list: missing series handling, vintage, calendar
 * frequency, weekdays and merge mode, entity parameters, currency, data range, and several nested
 * property groups. Simple settings notify through UpdateProperty. The nested groups are held in
 * fields of their own types, and most of them start as null until assigned. Only
 * SeriesInfoSettings and EmbeddedLists are created with the object. SaveAllProperties is marked as
 * a presentation property, not a manuscript one.
 */
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Analytics.Analyses.Scalar2;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListProperties : PropertyChangedBase
    {
        private MissingInputMode m_selectedMissingInputMode;

        [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
        public MissingInputMode SelectedMissingInputMode
        {
            get => m_selectedMissingInputMode;
            set => UpdateProperty(ref m_selectedMissingInputMode, value);
        }

        /// <summary>
        /// Null means no vintage has been set.
        /// </summary>
        private System.DateTimeOffset? m_vintageTime;

        [ManuscriptProperty("Vintage")]
        public System.DateTimeOffset? Vintage
        {
            get => m_vintageTime;
            set => UpdateProperty(ref m_vintageTime, value);
        }

        /// <summary>
        /// Starts at QuarterFriday, the same value as the declared default.
        /// </summary>
        private SeriesCalendarFrequency m_frequency = SeriesCalendarFrequency.QuarterFriday;

        [ManuscriptProperty("Frequency", Default = SeriesCalendarFrequency.QuarterFriday)]
        public SeriesCalendarFrequency Frequency
        {
            get => m_frequency;
            set => UpdateProperty(ref m_frequency, value);
        }

        private FrequencyMode m_frequencyMode;

        [ManuscriptProperty("Frequency mode", Default = FrequencyMode.Highest)]
        public FrequencyMode FrequencyMode
        {
            get => m_frequencyMode;
            set => UpdateProperty(ref m_frequencyMode, value);
        }

        /// <summary>
        /// Weekdays values combine as flags, so a new object starts with Monday through Friday all
        /// set.
        /// </summary>
        private Weekdays m_dayMask = Weekdays.Monday | Weekdays.Tuesday | Weekdays.Wednesday | Weekdays.Thursday | Weekdays.Friday;

        [ManuscriptProperty("Calendar weekdays", Default = Weekdays.None)]
        public Weekdays DayMask
        {
            get => m_dayMask;
            set => UpdateProperty(ref m_dayMask, value);
        }

        private SeriesCalendarMergeMode m_mergeMode;

        [ManuscriptProperty("Calendar merge mode", Default = SeriesCalendarMergeMode.First)]
        public SeriesCalendarMergeMode MergeMode
        {
            get => m_mergeMode;
            set => UpdateProperty(ref m_mergeMode, value);
        }

        private string m_entityParameter;

        [ManuscriptProperty("Entity parameters")]
        public string EntityParameter
        {
            get => m_entityParameter;
            set => UpdateProperty(ref m_entityParameter, value);
        }

        private string m_currency;
        [ManuscriptProperty("Currency")]
        public string Currency
        {
            // Nullable-analysis annotations: the getter may return null and the setter accepts
            // null.
            [return: MaybeNull]
            get => m_currency;
            [param: AllowNull]
            set => UpdateProperty(ref m_currency, value);
        }

        /// <summary>
        /// Starts as null, so callers must assign an instance before reading nested settings
        /// through it.
        /// </summary>
        private SeriesListInputProperties m_inputProperties;

        [ManuscriptNestedProperty]
        public SeriesListInputProperties InputProperties
        {
            get => m_inputProperties;
            set => UpdateProperty(ref m_inputProperties, value);
        }

        private SeriesListFunctionProperties m_functionProperties;

        [ManuscriptNestedProperty]
        public SeriesListFunctionProperties FunctionProperties
        {
            get => m_functionProperties;
            set => UpdateProperty(ref m_functionProperties, value);
        }

        /// <summary>
        /// The same type as FunctionProperties but a separate slot, so the two can hold different
        /// instances.
        /// </summary>
        private SeriesListFunctionProperties m_usedFunctionProperties;

        [ManuscriptNestedProperty]
        public SeriesListFunctionProperties UsedFunctionProperties
        {
            get => m_usedFunctionProperties;
            set => UpdateProperty(ref m_usedFunctionProperties, value);
        }

        /// <summary>
        /// Get-only and created with the object, so embedded lists are added into this one
        /// container.
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<MyListProperties> EmbeddedLists { get; } = new NestedItems<MyListProperties>();

        private SeriesListSuppressedDiscontinuedProperties m_suppressedDiscontinuedSeriesProperties;

        [ManuscriptNestedProperty]
        public SeriesListSuppressedDiscontinuedProperties SuppressedDiscontinuedSeriesProperties
        {
            get => m_suppressedDiscontinuedSeriesProperties;
            set => UpdateProperty(ref m_suppressedDiscontinuedSeriesProperties, value);
        }

        private string m_documentName;

        [ManuscriptProperty("Document name")]
        public string DocumentName
        {
            [return: MaybeNull]
            get => m_documentName;
            // Null is accepted here, just as for Currency.
            [param: AllowNull]
            set => UpdateProperty(ref m_documentName, value);
        }

        /// <summary>
        /// Two fields of the same type back two separate properties, one for document series and
        /// one for embedded series. Both start as null.
        /// </summary>
        private SeriesListEmbeddedSeriesProperties m_embeddedSeriesProperties;
        private SeriesListEmbeddedSeriesProperties m_documentSeriesProperties;

        [ManuscriptNestedProperty]
        public SeriesListEmbeddedSeriesProperties DocumentSeriesProperties
        {
            get => m_documentSeriesProperties;
            set => UpdateProperty(ref m_documentSeriesProperties, value);
        }

        [ManuscriptNestedProperty]
        public SeriesListEmbeddedSeriesProperties EmbeddedSeriesProperties
        {
            get => m_embeddedSeriesProperties;
            set => UpdateProperty(ref m_embeddedSeriesProperties, value);
        }

        /// <summary>
        /// Starts as PointInTime.Empty, and the declared default is the matching EmptyString form.
        /// </summary>
        private PointInTime m_startDataRange = PointInTime.Empty;

        [ManuscriptProperty("Data range start", Default = PointInTime.EmptyString)]
        public PointInTime StartDataRange
        {
            get => m_startDataRange;
            set => UpdateProperty(ref m_startDataRange, value);
        }

        private PointInTime m_endDataRange = PointInTime.Empty;

        [ManuscriptProperty("Data range end", Default = PointInTime.EmptyString)]
        public PointInTime EndDataRange
        {
            get => m_endDataRange;
            set => UpdateProperty(ref m_endDataRange, value);
        }

        /// <summary>
        /// Unlike the other nested groups, this one is created with the object, so it is not null
        /// until replaced.
        /// </summary>
        private SeriesInfoSettingsProperties m_seriesInfoSettings = new SeriesInfoSettingsProperties();

        [ManuscriptNestedProperty]
        public SeriesInfoSettingsProperties SeriesInfoSettings
        {
            get => m_seriesInfoSettings;
            set => UpdateProperty(ref m_seriesInfoSettings, value);
        }

        private ListsProperties m_lists;

        [ManuscriptNestedProperty]
        public ListsProperties Lists
        {
            get => m_lists;
            set => UpdateProperty(ref m_lists, value);
        }

        /// <summary>
        /// A plain auto-property with no change event, marked for presentation rather than the
        /// manuscript.
        /// </summary>
        [PresentationProperty]
        public bool SaveAllProperties
        {
            get;
            set;
        }
    }
}
