using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The anchor style variable.
    /// </summary>
    public class AnchorStyleVariable : EnumVariable<AnchorStyle>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Anchor style";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.AnchorStyle;

        /// <summary>
        /// Gets anchor style descriptions.
        /// </summary>
        public static IEnumerable<ValueDescription<AnchorStyle>> AnchorStyles => AnchorStyleDescriptions;

        /// <summary>
        /// The anchor style descriptions.
        /// </summary>
        private static readonly ValueDescription<AnchorStyle>[] AnchorStyleDescriptions = {
            new ValueDescription<AnchorStyle>(AnchorStyle.None, "None"),
            new ValueDescription<AnchorStyle>(AnchorStyle.Rectangle, "Rectangle"),
            new ValueDescription<AnchorStyle>(AnchorStyle.Circle, "Circle"),
            new ValueDescription<AnchorStyle>(AnchorStyle.Ellipse, "Ellipse")
        };
    }
}
