/*
 * Defines a variable that holds a ChartTextMode and offers five labelled choices through a static
 * property. The static constructor registers a callback with ManuscriptUtilities. The callback
 * forwards every application unchanged to the handler for EnumVariable<ChartTextMode>.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class ChartTextModeVariable : EnumVariable<ChartTextMode>
    {
        public override string TypeName
        {
            get { return "Chart text mode"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.ChartTextMode; }
        }

        /// <summary>
        /// Hidden comes first, followed by the four sides in the order Top, Bottom, Left, Right.
        /// ChartTextModes yields them in this order.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<ChartTextMode>> ChartTextModeDescriptions =
            new List<ValueDescription<ChartTextMode>>
                {
                    new ValueDescription<ChartTextMode>(ChartTextMode.Hidden, "Hidden"),
                    new ValueDescription<ChartTextMode>(ChartTextMode.Top, "Top"),
                    new ValueDescription<ChartTextMode>(ChartTextMode.Bottom, "Bottom"),
                    new ValueDescription<ChartTextMode>(ChartTextMode.Left, "Left"),
                    new ValueDescription<ChartTextMode>(ChartTextMode.Right, "Right"),
                };
        /// <summary>
        /// Returns the same static list on every call, shared by all instances.
        /// </summary>
        public static IEnumerable<ValueDescription<ChartTextMode>> ChartTextModes 
        {
            get
            {
                return ChartTextModeDescriptions;
            }
        }

        /// <summary>
        /// Runs once, on first use of the type, so registration is deferred until then.
        /// </summary>
        static ChartTextModeVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<ChartTextModeVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Passes the store, variables and converter through, keyed on the generic base type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<ChartTextMode>), __store, __variables, __converter);
        }
    }
}
