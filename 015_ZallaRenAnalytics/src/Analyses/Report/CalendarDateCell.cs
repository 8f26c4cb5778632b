using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities;
using System;
using System.Globalization;


namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// A cell in a report that represents a date entry in a calendar corresponding to a series.
    /// </summary>
    internal sealed class CalendarDateCell : Cell
    {
        private readonly DateTime m_value;
        private readonly string m_text;

        /// <summary>Creates a new instance of the <see cref="CalendarDateCell"/> class.</summary>
        public CalendarDateCell(PointInTime pointInTime, Series series, ReportCellStyle cellStyle, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            CellStyle = cellStyle;
            CellAlignment = alignment;

            EntityIdentifier = series;
            // The index is taken from the series calendar, so the displayed date is the calendar
            // period that contains pointInTime, not pointInTime itself.
            int calendarIndex = pointInTime.GetCalendarIndex(series.Calendar, true);
            m_text = SeriesCalendarFormatter.FormatPointInTime(CultureInfo.CurrentCulture, null, series.Calendar, calendarIndex);
            // Value holds the calendar's time for that index, so it matches the formatted text and
            // not the original point in time.
            m_value = series.Calendar.GetTimeFromIndex(calendarIndex);
        }

        /// <inheritdoc/>
        public override IEntityIdentifier EntityIdentifier { get; }

        /// <inheritdoc/>
        public override ReportCellType CellType => ReportCellType.PointInTime;

        /// <inheritdoc/>
        public override ReportCellAlignment CellAlignment { get; }

        /// <inheritdoc/>
        public override object Content => m_text;

        /// <inheritdoc/>
        public override string ToolTip => m_value.ToLongDateString();

        /// <inheritdoc/>
        public override object Value => m_value;

        /// <inheritdoc/>
        public override ReportCellStyle CellStyle { get; }

        /// <inheritdoc/>
        public override bool IsBasedOnEntityData => true;
    }
}
