/*
 * Provides a read-only text cell for a report. Its content and value both come from the attribute
 * definition's description, and its tooltip from the definition's comment. Style and alignment are
 * fixed once the cell is constructed.
 */
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report
{
    internal sealed class AttributeDescriptionCell : Cell
    {
        private readonly string m_text;

        public AttributeDescriptionCell(DictionaryAttributeDefinition attributeDefinition, ReportCellStyle cellStyle, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            CellStyle = cellStyle;
            CellAlignment = alignment;

            m_text = attributeDefinition.Description;
            ToolTip = attributeDefinition.Comment;
        }

        /// <summary>
        /// Returns null, and IsBasedOnEntityData below is false, because the cell describes an
        /// attribute definition and not data of any entity.
        /// </summary>
        public override IEntityIdentifier EntityIdentifier => null;

        public override ReportCellType CellType => ReportCellType.Text;

        public override object Content => m_text;

        public override string ToolTip { get; }

        public override object Value => m_text;

        public override ReportCellStyle CellStyle { get; }

        public override ReportCellAlignment CellAlignment { get; }

        public override bool IsBasedOnEntityData => false;
    }
}
