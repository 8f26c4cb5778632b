/*
 * Defines a variable that holds a LineEndStyle, with four labelled choices. The static constructor
 * registers a callback with ManuscriptUtilities. That callback forwards application unchanged to
 * the handler for EnumVariable<LineEndStyle>.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class LineEndStyleVariable : EnumVariable<LineEndStyle>
    {
        /// <summary>
        /// Same three shapes and labels as the arrow-style list, with a None entry added in front.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<LineEndStyle>> AllLineEndStyles =
            new List<ValueDescription<LineEndStyle>>
                {
                    new ValueDescription<LineEndStyle>(LineEndStyle.None, "None"),
                    new ValueDescription<LineEndStyle>(LineEndStyle.Arrow, "Arrow"),
                    new ValueDescription<LineEndStyle>(LineEndStyle.FilledArrow, "Filled arrow"),
                    new ValueDescription<LineEndStyle>(LineEndStyle.Diamond, "Diamond"),
                };
        public override string TypeName
        {
            get { return "Line end style"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.LineEndStyle; }
        }

        /// <summary>
        /// Returns the static list itself, so all instances see the same four entries in the same
        /// order.
        /// </summary>
        public static IEnumerable<ValueDescription<LineEndStyle>> LineEndStyles
        {
            get
            {
                return AllLineEndStyles;
            }
        }

        /// <summary>
        /// Runs once, on first use of the type. Registration waits until then.
        /// </summary>
        static LineEndStyleVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<LineEndStyleVariable>(ApplyVariablesGenerated);
        }
        /// <summary>
        /// Keyed on the generic base type rather than on LineEndStyleVariable.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<LineEndStyle>), __store, __variables, __converter);
        }

    }
}
