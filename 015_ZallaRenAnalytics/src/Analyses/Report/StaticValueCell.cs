/*
 * Implements a report cell that holds a number, shows it in a fixed format and falls back to the
 * full value as its tooltip.
 */
using System.Globalization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report
{
    internal sealed partial class StaticValueCell : Cell
    {
        /// <summary>
        /// The formatting of ObservationValue decides both the shown text and the default tooltip.
        /// </summary>
        private readonly ObservationValue m_number;
        private readonly string m_format;
        private readonly string m_toolTip;

        public StaticValueCell(ObservationValue value, string format, string toolTip, ReportCellStyle cellStyle = ReportCellStyle.Normal, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            this.m_number = value;
            this.m_format = format;
            this.CellStyle = cellStyle;
            this.CellAlignment = alignment;

            // With a null or empty tooltip, the value is formatted with "r" in the current
            // culture, so the tooltip can show digits the display format rounds off.
            this.m_toolTip = string.IsNullOrEmpty(toolTip) ? value.ToString("r", CultureInfo.CurrentCulture) : toolTip;
        }

        /// <param name="value">The value of the cell.</param>
        /// <param name="format">The numerical format to use when converting the value to a string.</param>
        /// <param name="toolTip">The value to display as a tool tip.</param>
        public StaticValueCell(double value, string format, string toolTip, ReportCellStyle cellStyle = ReportCellStyle.Normal, ReportCellAlignment alignment = ReportCellAlignment.Left)
            : this(new ObservationValue(value), format, toolTip, cellStyle, alignment)
        { }

        public override IEntityIdentifier EntityIdentifier => null;

        public override ReportCellType CellType => ReportCellType.Number;

        public override ReportCellAlignment CellAlignment { get; }

        /// <summary>
        /// The value in the cell's numerical format.
        /// </summary>
        public override object Content => this.m_number.ToString(this.m_format, CultureInfo.CurrentCulture);

        /// <summary>
        /// The fallback to Content is used only when the stored tooltip is null.
        /// </summary>
        public override string ToolTip => this.m_toolTip ?? Content as string;

        /// <summary>
        /// Returns the ObservationValue itself rather than a double, so callers must cast to that
        /// type.
        /// </summary>
        public override object Value => this.m_number;

        public override ReportCellStyle CellStyle { get; }

        public override bool IsBasedOnEntityData => false;
    }
}
