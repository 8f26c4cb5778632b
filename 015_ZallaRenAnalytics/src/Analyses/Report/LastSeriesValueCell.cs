using System.Globalization;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// A cell in a report that represents the last observation value of a series.
    /// </summary>
    internal sealed class LastSeriesValueCell : Cell
    {
        private readonly ObservationValue m_value;
        private readonly string? m_format;

        /// <summary>Creates a new instance of the <see cref="LastSeriesValueCell"/> class.</summary>
        public LastSeriesValueCell(Series series, string? format, ReportCellStyle cellStyle, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            CellStyle = cellStyle;
            CellAlignment = alignment;

            EntityIdentifier = series;
            m_format = format;

            // Observations index from StartIndex, so the last entry is StartIndex + Count - 1. For
            // example, a start of 10 and a count of 5 gives index 14. With no observations, the
            // index falls before the start.
            m_value = series.Observations[series.Observations.StartIndex + series.Observations.Count - 1];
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
