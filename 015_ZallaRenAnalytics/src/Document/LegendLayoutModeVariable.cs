using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The legend layout mode variable.
    /// </summary>
    public class LegendLayoutModeVariable : EnumVariable<LegendLayoutMode>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Legend layout";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.LegendLayoutMode;

        /// <summary>
        /// Gets the list of all layout modes.
        /// </summary>
        public static IEnumerable<ValueDescription<LegendLayoutMode>> LayoutModes => AllLayoutModes;

        /// <summary>
        /// The array of all legend layout modes.
        /// </summary>
        private static readonly ValueDescription<LegendLayoutMode>[] AllLayoutModes = {
                                                                            new ValueDescription<LegendLayoutMode>(LegendLayoutMode.MultipleColumns, "Multiple columns"),
                                                                            new ValueDescription<LegendLayoutMode>(LegendLayoutMode.OneColumn, "One column"),
                                                                            new ValueDescription<LegendLayoutMode>(LegendLayoutMode.Flow, "Flow")
                                                                        };
    }
}
