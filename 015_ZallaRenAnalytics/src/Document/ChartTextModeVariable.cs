using System.Collections.Generic;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The chart text mode variable.
    /// </summary>
    public class ChartTextModeVariable : EnumVariable<ChartTextMode>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Chart text mode";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.ChartTextMode;

        /// <summary>
        /// Gets chart text modes.
        /// </summary>
        public static IEnumerable<ValueDescription<ChartTextMode>> ChartTextModes => ChartTextModeDescriptions;

        /// <summary>
        /// The chart text modes.
        /// </summary>
        private static readonly ValueDescription<ChartTextMode>[] ChartTextModeDescriptions = {
            new ValueDescription<ChartTextMode>(ChartTextMode.Hidden, "Hidden"),
            new ValueDescription<ChartTextMode>(ChartTextMode.Top, "Top"),
            new ValueDescription<ChartTextMode>(ChartTextMode.Bottom, "Bottom"),
            new ValueDescription<ChartTextMode>(ChartTextMode.Left, "Left"),
            new ValueDescription<ChartTextMode>(ChartTextMode.Right, "Right"),
        };
    }
}
