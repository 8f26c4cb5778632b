/*
 * Defines a variable that holds a LegendLayoutMode, with three labelled choices. The members are
 * written as expression-bodied properties. The static constructor registers a callback that passes
 * the store, variables and converter unchanged to the handler for EnumVariable<LegendLayoutMode>.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class LegendLayoutModeVariable : EnumVariable<LegendLayoutMode>
    {
        public override string TypeName => "Legend layout";

        public override VariableType InstanceType => VariableType.LegendLayoutMode;


        /// <summary>
        /// Multiple columns is listed first, then One column, then Flow. LayoutModes yields them in
        /// this order.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<LegendLayoutMode>> AllLayoutModes =
            new List<ValueDescription<LegendLayoutMode>>
                {
                    new ValueDescription<LegendLayoutMode>(LegendLayoutMode.MultipleColumns, "Multiple columns"),
                    new ValueDescription<LegendLayoutMode>(LegendLayoutMode.OneColumn, "One column"),
                    new ValueDescription<LegendLayoutMode>(LegendLayoutMode.Flow, "Flow")
                };

        public static IEnumerable<ValueDescription<LegendLayoutMode>> LayoutModes => AllLayoutModes;

        /// <summary>
        /// Runs once, on first use of the type, so the callback is not registered before then.
        /// </summary>
        static LegendLayoutModeVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<LegendLayoutModeVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Names the generic base type and not this class.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<LegendLayoutMode>), __store, __variables, __converter);
        }
    }
}
