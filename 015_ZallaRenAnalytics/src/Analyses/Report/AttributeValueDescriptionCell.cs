using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// Represents a cell that shows the description of a dictionary attribute. The tooltip shows the description of the attribute.
    /// </summary>
    internal sealed class AttributeValueDescriptionCell : Cell
    {
        /// <summary>
        /// Content and Value both expose the attribute value's description. The tooltip shows the
        /// description of the attribute definition instead.
        /// </summary>
        private readonly string m_text;

        /// <summary>Creates a new instance of the <see cref="AttributeValueDescriptionCell"/> class.</summary>
        public AttributeValueDescriptionCell(DictionaryAttributeValue attributeValue, ReportCellStyle cellStyle, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            CellStyle = cellStyle;
            CellAlignment = alignment;

            // The value's own description is displayed, unlike the tooltip below, which uses the
            // attribute definition.
            m_text = attributeValue.Description;
            ToolTip = attributeValue.AttributeDefinition.Description;
        }

        /// <inheritdoc/>
        public override IEntityIdentifier EntityIdentifier => null;

        /// <inheritdoc/>
        public override ReportCellType CellType => ReportCellType.Text;

        /// <inheritdoc/>
        public override ReportCellAlignment CellAlignment { get; }

        /// <inheritdoc/>
        public override object Content => m_text;

        /// <inheritdoc/>
        public override string ToolTip { get; }

        /// <inheritdoc/>
        public override object Value => m_text;

        /// <inheritdoc/>
        public override ReportCellStyle CellStyle { get; }

        /// <inheritdoc/>
        public override bool IsBasedOnEntityData => false;
    }
}
