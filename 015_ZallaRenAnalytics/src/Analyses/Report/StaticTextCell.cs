/*
 * Implements a report cell that shows fixed text with an optional tooltip and no link to entity
 * data.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report
{
    internal sealed class StaticTextCell : Cell
    {
        /// <summary>
        /// One shared blank instance, Normal and Left aligned, that MakeReportRow uses for padding.
        /// </summary>
        public static readonly StaticTextCell Empty = new StaticTextCell(string.Empty, null);
        private readonly string m_text;

        /// <param name="text">The text of the cell.</param>
        public StaticTextCell(string text, string toolTip, ReportCellStyle cellStyle = ReportCellStyle.Normal, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            this.CellStyle = cellStyle;
            this.CellAlignment = alignment;

            this.m_text = text;
            this.ToolTip = toolTip;
        }

        public override IEntityIdentifier EntityIdentifier => null;

        public override ReportCellType CellType => ReportCellType.Text;

        public override ReportCellAlignment CellAlignment { get; }

        /// <summary>
        /// Content and Value both return the same stored text, which may be null if null was given.
        /// </summary>
        public override object Content => this.m_text;

        public override string ToolTip { get; }

        public override object Value => this.m_text;

        public override ReportCellStyle CellStyle { get; }

        public override bool IsBasedOnEntityData => false;
    }
}
