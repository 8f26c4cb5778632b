/*
 * Defines a variable that holds one of the nested Orientations values, with two labelled choices.
 * It names its type and VariableType. Its static constructor registers a callback that hands the
 * store, variables and converter to the handler for EnumVariable<Orientations>.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class OrientationVariable : EnumVariable<OrientationVariable.Orientations>
    {
        /// <summary>
        /// Horizontal has underlying value 0 and is the default. Vertical is 1.
        /// </summary>
        public enum Orientations
        {
            Horizontal,
            Vertical,
        }

        public override string TypeName
        {
            get { return "Orientation"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.Orientation; }
        }

        /// <summary>
        /// Lists the choices in the same order as the enum declares them.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<Orientations>> OrientationDescriptions =
            new List<ValueDescription<Orientations>>
                {
                    new ValueDescription<Orientations>(Orientations.Horizontal, "Horizontal"),
                    new ValueDescription<Orientations>(Orientations.Vertical, "Vertical"),
                };
        public static IEnumerable<ValueDescription<Orientations>> OrientationValues
        {
            get { return OrientationDescriptions; }
        }

        /// <summary>
        /// Runs once, before the type is first used, so the callback is registered only from then
        /// on.
        /// </summary>
        static OrientationVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<OrientationVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Forwards all three arguments unchanged.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<Orientations>), __store, __variables, __converter);
        }
    }
}
