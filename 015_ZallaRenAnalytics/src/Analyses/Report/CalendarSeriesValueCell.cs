using System.Globalization;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// A cell in a report that represents the observation value of a series at a point in time.
    /// </summary>
    internal sealed class CalendarSeriesValueCell : Cell
    {
        private readonly ObservationValue m_value;
        private readonly string? m_format;

        /// <summary>Creates a new instance of the <see cref="CalendarSeriesValueCell"/> class.</summary>
        public CalendarSeriesValueCell(PointInTime pointInTime, Series series, string? format, ReportCellStyle cellStyle, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            CellStyle = cellStyle;
            CellAlignment = alignment;

            // The series is the entity, so the cell links back to the series that supplies the
            // value.
            EntityIdentifier = series;
            m_format = format;

            int calendarIndex = pointInTime.GetCalendarIndex(series.Calendar, true);
            // The same calendar-index mapping as CalendarDateCell is used, so a date cell and a
            // value cell built with the same point line up.
            m_value = series.Observations[calendarIndex];
        }

        /// <inheritdoc/>
        public override IEntityIdentifier EntityIdentifier { get; }

        /// <inheritdoc/>
        public override ReportCellType CellType => ReportCellType.Number;

        /// <inheritdoc/>
        public override ReportCellAlignment CellAlignment { get; }

        /// <summary>The value in the cell's numerical format.</summary>
        public override object Content => m_value.ToString(m_format, CultureInfo.CurrentCulture);

        /// <summary>The value at full precision.</summary>
        public override string ToolTip => m_value.ToString("r", CultureInfo.CurrentCulture);

        /// <inheritdoc/>
        public override object Value => m_value;

        /// <inheritdoc/>
        public override ReportCellStyle CellStyle { get; }

        /// <inheritdoc/>
        public override bool IsBasedOnEntityData => true;
    }
}
