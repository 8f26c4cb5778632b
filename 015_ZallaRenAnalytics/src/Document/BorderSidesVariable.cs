using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The border sides variable.
    /// </summary>
    public class BorderSidesVariable : EnumVariable<GraphAreaBorderSide>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Border sides";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.BorderSides;

        /// <summary>
        /// Gets border sides.
        /// </summary>
        public static IEnumerable<ValueDescription<GraphAreaBorderSide, string>> BorderSides => BorderSidesDescriptions;

        /// <summary>
        /// The border sides descriptions.
        /// </summary>
        private static readonly ValueDescription<GraphAreaBorderSide, string>[] BorderSidesDescriptions = {
            new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.All, "BorderSidesAllIcon", "All sides"),
            new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.LeftBottomRight, "BorderSidesLeftBottomRightIcon", "Left, bottom, right"),
            new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.LeftRight, "BorderSidesLeftRightIcon", "Left, right"),
            new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.VisibleAxis, "BorderSidesLineAxisIcon", "Visible axes"),
            new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.VisibleLeftRight, "BorderSidesVisibleLeftRightIcon", "Visible left, right"),
            new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.Bottom, "BorderSidesBottomIcon", "Bottom")
        };
    }
}
