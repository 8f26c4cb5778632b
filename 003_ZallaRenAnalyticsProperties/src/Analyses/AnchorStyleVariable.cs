/*
 * Defines a variable whose value is one of the AnchorStyle choices. It reports its own display
 * name and VariableType, and lists the selectable values with readable labels in a fixed order.
 * The static constructor registers an apply callback with ManuscriptUtilities, and that callback
 * hands every application to the shared handler for EnumVariable<AnchorStyle>.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class AnchorStyleVariable : EnumVariable<AnchorStyle>
    {
        public override string TypeName 
        {
            get { return "Anchor style"; }
        }

        public override VariableType InstanceType 
        {
            get { return VariableType.AnchorStyle; }
        }

        /// <summary>
        /// Four entries. Enumerating AnchorStyles yields them in this order, with None first.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<AnchorStyle>> AnchorStyleDescriptions =
            new List<ValueDescription<AnchorStyle>>
                {
                    new ValueDescription<AnchorStyle>(AnchorStyle.None, "None"),
                    new ValueDescription<AnchorStyle>(AnchorStyle.Rectangle, "Rectangle"),
                    new ValueDescription<AnchorStyle>(AnchorStyle.Circle, "Circle"),
                    new ValueDescription<AnchorStyle>(AnchorStyle.Ellipse, "Ellipse"),
                };
        public static IEnumerable<ValueDescription<AnchorStyle>> AnchorStyles
        {
            get
            {
                return AnchorStyleDescriptions;
            }
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used.
        /// Registration therefore happens only after the type is first touched.
        /// </summary>
        static AnchorStyleVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<AnchorStyleVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Passes the store, variables and converter through unchanged, naming the generic base
        /// type instead of this class.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<AnchorStyle>), __store, __variables, __converter);
        }
    }
}
