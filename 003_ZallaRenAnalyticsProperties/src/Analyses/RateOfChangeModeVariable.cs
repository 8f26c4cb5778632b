/*
 * Enum-backed document variable for choosing whether a rate-of-change horizon is a fixed count or
 * based on the date. It supplies a type name, a variable type tag and two described choices;
 * BaseName is inherited unchanged.
 */
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public sealed class RateOfChangeModeVariable : EnumVariable<RateOfChangeMode>
    {
        public override string TypeName
        {
            get
            {
                return "Rate of change mode";
            }
        }

        public override VariableType InstanceType
        {
            get
            {
                return VariableType.RateOfChangeMode;
            }
        }

        /// <summary>
        /// Two choices, with fixed period first. The list is built once at type initialization and
        /// shared across all instances.
        /// </summary>
        public static IReadOnlyCollection<ValueDescription<RateOfChangeMode>> Modes { get; } = new List<ValueDescription<RateOfChangeMode>>()
        {            
            { new ValueDescription<RateOfChangeMode>(RateOfChangeMode.FixedPeriod, "Fixed period", "Set the horizon to a constant number of observations based on the frequency") },
            { new ValueDescription<RateOfChangeMode>(RateOfChangeMode.CalendarDate, "Calendar date", "Calculate the horizon for each observation based on the date") }
        };

        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Forwards under EnumVariable<RateOfChangeMode> rather than this class, with the
            // arguments unchanged.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumVariable<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>), __store, __variables, __converter);
        }

        /// <summary>
        /// Registers the hook on first use of the type, keyed on RateOfChangeModeVariable.
        /// </summary>
        static RateOfChangeModeVariable()
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeVariable>(ApplyVariablesGenerated);
        }
    }
}
