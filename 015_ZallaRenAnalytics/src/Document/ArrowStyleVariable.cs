using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The arrow style variable.
    /// </summary>
    public class ArrowStyleVariable : EnumVariable<ArrowStyle>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Arrow style";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.ArrowStyle;

        /// <summary>
        /// Gets the list of arrow styles.
        /// </summary>
        public static IEnumerable<ValueDescription<ArrowStyle>> ArrowStyles => ArrowStyleDescriptions;

        /// <summary>
        /// The array of arrow style descriptions.
        /// </summary>
        private static readonly ValueDescription<ArrowStyle>[] ArrowStyleDescriptions = {
            new ValueDescription<ArrowStyle>(ArrowStyle.Arrow, "Arrow"),
            new ValueDescription<ArrowStyle>(ArrowStyle.FilledArrow, "Filled arrow"),
            new ValueDescription<ArrowStyle>(ArrowStyle.Diamond, "Diamond")
        };
    }
}
