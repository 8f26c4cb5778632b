using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The line end style variable.
    /// </summary>
    public class LineEndStyleVariable : EnumVariable<LineEndStyle>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Line end style";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.LineEndStyle;

        /// <summary>
        /// Gets the values of line end styles.
        /// </summary>
        public static IEnumerable<ValueDescription<LineEndStyle>> LineEndStyles => AllLineEndStyles;

        /// <summary>
        /// The list of valid line end styles.
        /// </summary>
        private static readonly ValueDescription<LineEndStyle>[] AllLineEndStyles = {
            new ValueDescription<LineEndStyle>(LineEndStyle.None, "None"),
            new ValueDescription<LineEndStyle>(LineEndStyle.Arrow, "Arrow"),
            new ValueDescription<LineEndStyle>(LineEndStyle.FilledArrow, "Filled arrow"),
            new ValueDescription<LineEndStyle>(LineEndStyle.Diamond, "Diamond"),
        };
    }
}
