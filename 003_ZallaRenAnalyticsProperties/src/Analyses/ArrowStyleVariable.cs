/*
 * Defines a variable that holds an ArrowStyle and offers three labelled choices. The static
 * constructor registers a callback with ManuscriptUtilities. That callback forwards the store,
 * variables and converter untouched to ManuscriptUtilities.ApplyVariables, keyed on
 * EnumVariable<ArrowStyle>.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class ArrowStyleVariable : EnumVariable<ArrowStyle>
    {
        public override string TypeName
        {
            get { return "Arrow style"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.ArrowStyle; }
        }

        /// <summary>
        /// There is no None entry here, so Arrow is the first choice a caller enumerating
        /// ArrowStyles sees.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<ArrowStyle>> ArrowStyleDescriptions =
            new List<ValueDescription<ArrowStyle>>
                {
                    new ValueDescription<ArrowStyle>(ArrowStyle.Arrow, "Arrow"),
                    new ValueDescription<ArrowStyle>(ArrowStyle.FilledArrow, "Filled arrow"),
                    new ValueDescription<ArrowStyle>(ArrowStyle.Diamond, "Diamond")
                };
        public static IEnumerable<ValueDescription<ArrowStyle>> ArrowStyles
        {
            get
            {
                return ArrowStyleDescriptions;
            }
        }

        /// <summary>
        /// Runs once, on first use of the type, so the callback is not registered until then.
        /// </summary>
        static ArrowStyleVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<ArrowStyleVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Hands over typeof(EnumVariable&lt;ArrowStyle&gt;) and not this class's own type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<ArrowStyle>), __store, __variables, __converter);
        }
    }
}
