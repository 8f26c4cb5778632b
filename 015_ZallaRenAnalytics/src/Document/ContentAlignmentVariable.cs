using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Utilities.ValueDescription;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Variable containing a <see cref="ContentAlignment"/>.
    /// </summary>
    public class ContentAlignmentVariable : EnumVariable<ContentAlignment>
    {
        /// <summary>
        /// Gets the name of the variable type as written in the project2document XML schema.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return "Content alignment";
            }
        }

        /// <summary>
        /// Gets the type of the variable as defined in the <see cref="VariableType"/> enum.
        /// </summary>
        public override VariableType InstanceType
        {
            get { return VariableType.ContentAlignment; }
        }

        /// <summary>
        /// Only three of the alignments are offered for selection. A value outside this table can
        /// still be stored and matched.
        /// </summary>
        public IEnumerable<ValueDescription<ContentAlignment>> Alignments
        {
            get { return AlignmentTable; }
        }

        private static readonly ValueDescription<ContentAlignment>[] AlignmentTable = new[]
        {
            new ValueDescription<ContentAlignment>(ContentAlignment.LeftTop, "Left/Top"),
            new ValueDescription<ContentAlignment>(ContentAlignment.CenterMiddle, "Center/Middle"),
            new ValueDescription<ContentAlignment>(ContentAlignment.RightBottom, "Right/Bottom"),
        };
    }
}
