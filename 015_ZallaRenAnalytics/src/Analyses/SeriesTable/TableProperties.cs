using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesTable
{
    /// <summary>
    /// The root properties for a table.
    /// </summary>
    public class TableProperties : VariableProperties
    {
        /// <summary>
        /// The bounds start at PointInTime.Empty rather than null.
        /// </summary>
        private PointInTime m_startTime = PointInTime.Empty;
        private PointInTime m_endTime = PointInTime.Empty;
        private bool m_isDateRangesVisible = true;
        private bool m_disableAutomaticFormatting;
        private bool m_sortOldestFirst = false;
        private bool m_useThousandSeparator;
        private bool m_includeNewChannelsAutomatically;
        private bool m_startAtShortest;
        private bool m_endAtShortest;
        private PeriodDatePresentationKind m_periodDate;
        private bool m_canSetPeriodDateKind;
        private bool m_isOrdinal;

        /// <summary>
        /// Sort the table output oldest first.
        /// </summary>
        [ManuscriptProperty("Sort oldest first", Default = false)]
        public bool SortOldestFirst
        {
            get { return m_sortOldestFirst; }
            set { UpdateProperty(ref m_sortOldestFirst, value, nameof(SortOldestFirst)); }
        }

        /// <summary>
        /// If automatic formatting is disabled
        /// </summary>
        [ManuscriptProperty("Disable automatic formatting", Default = false)]
        public bool DisableAutomaticFormatting
        {
            get { return m_disableAutomaticFormatting; }
            set { UpdateProperty(ref m_disableAutomaticFormatting, value, nameof(DisableAutomaticFormatting)); }
        }

        /// <summary>
        /// Thousand separator
        /// </summary>
        [ManuscriptProperty("Use thousand separator", Default = false)]
        public bool UseThousandSeparator
        {
            get { return m_useThousandSeparator; }
            set { UpdateProperty(ref m_useThousandSeparator, value, nameof(UseThousandSeparator)); }
        }

        /// <summary>
        /// Include new series automatically
        /// </summary>
        [ManuscriptProperty("Include new series automatically", Default = true)]
        public bool IncludeNewChannelsAutomatically
        {
            get { return m_includeNewChannelsAutomatically; }
            set { UpdateProperty(ref m_includeNewChannelsAutomatically, value, nameof(IncludeNewChannelsAutomatically)); }
        }

        /// <summary>
        /// The start point for the result
        /// </summary>
        [ManuscriptProperty("Start time", Default = "")]
        public PointInTime StartTime
        {
            get { return m_startTime; }
            set
            {
                // The compare comes first, so setting an unchanged value skips both validation and
                // notification.
                if (value != m_startTime)
                {
                    // Validation runs before assignment, so an override that throws leaves the old
                    // value and raises no notification.
                    ValidatePointInTime(value);
                    m_startTime = value;
                    OnPropertyChanged(nameof(StartTime));
                }
            }
        }

        /// <summary>
        /// Determines if the start point should be based on the shortest series
        /// </summary>
        [ManuscriptProperty("Start at shortest series", Default = false)]
        public bool StartAtShortest
        {
            get { return m_startAtShortest; }
            // When set, the start is taken from the shortest series instead of StartTime.
            set { UpdateProperty(ref m_startAtShortest, value, nameof(StartAtShortest)); }
        }

        /// <summary>
        /// The end point for the result
        /// </summary>
        [ManuscriptProperty("Start time", Default = "")]
        public PointInTime EndTime
        {
            get { return m_endTime; }
            set
            {
                // Same order as StartTime: compare, validate, assign, then notify.
                if (value != m_endTime)
                {
                    ValidatePointInTime(value);
                    m_endTime = value;
                    OnPropertyChanged(nameof(EndTime));
                }
            }
        }

        /// <summary>
        /// Determines if the end point should be based on the shortest series
        /// </summary>
        [ManuscriptProperty("End at shortest series", Default = false)]
        public bool EndAtShortest
        {
            get { return m_endAtShortest; }
            // When set, the end is taken from the shortest series instead of EndTime.
            set { UpdateProperty(ref m_endAtShortest, value, nameof(EndAtShortest)); }
        }

        /// <summary>
        /// The period date presnetations kind
        /// </summary>
        [ManuscriptProperty("End at shortest series", Default = PeriodDatePresentationKind.Label)]
        public PeriodDatePresentationKind PeriodDate
        {
            get { return m_periodDate; }
            set { UpdateProperty(ref m_periodDate, value, nameof(PeriodDate)); }
        }

        /// <summary>
        /// Determines if the period date presentation kind can be set
        /// </summary>
        public bool CanSetPeriodDateKind
        {
            get { return m_canSetPeriodDateKind; }
            // Runtime state for the editing screen. It carries no ManuscriptProperty attribute, so
            // it is not saved with the document.
            set { UpdateProperty(ref m_canSetPeriodDateKind, value, nameof(CanSetPeriodDateKind)); }
        }

        /// <summary>
        /// Determines if this table is operating in ordinal mode
        /// </summary>
        public bool IsOrdinal
        {
            get { return m_isOrdinal; }
            // Runtime state like CanSetPeriodDateKind, and likewise not saved.
            set { UpdateProperty(ref m_isOrdinal, value, nameof(IsOrdinal)); }
        }

        /// <summary>
        /// Determines if the date ranges are visible
        /// </summary>
        public bool IsDateRangesVisible
        {
            get { return m_isDateRangesVisible; }
            set { UpdateProperty(ref m_isDateRangesVisible, value, nameof(IsDateRangesVisible)); }
        }

        /// <summary>
        /// Validates a point in time before it is set as start or end time.
        /// </summary>
        /// <param name="pointInTime">The point in time to validate.</param>
        protected virtual void ValidatePointInTime(PointInTime pointInTime)
        {
            
        }

        /// <summary>
        /// Available period types
        /// </summary>
        public static IEnumerable<PeriodDatePresentationKind> AvailablePeriodTypes => ((PeriodDatePresentationKind[])Enum.GetValues(typeof(PeriodDatePresentationKind))).Cast<PeriodDatePresentationKind>();
    }
}
