/*
 * Enum-backed document variable for picking how a rate of change is calculated. It supplies a type
 * name, a base name, a variable type tag and a fixed list of six choices with labels and
 * descriptions. Its static constructor registers an apply hook with ManuscriptUtilities, keyed on
 * this class.
 */
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public sealed class RateOfChangeMethodVariable : EnumVariable<RateOfChangeMethod>
    {
        public override string TypeName
        {
            get
            {
                return "Rate of change method";
            }
        }

        public override string BaseName
        {
            get
            {
                return "rateOfChangeMethod";
            }
        }

        public override VariableType InstanceType
        {
            get
            {
                return VariableType.RateOfChangeMethod;
            }
        }

        /// <summary>
        /// Created once on type initialization and shared by all callers, who enumerate the six
        /// choices in this order with None first.
        /// </summary>
        public static IReadOnlyCollection<ValueDescription<RateOfChangeMethod>> Methods { get; } = new List<ValueDescription<RateOfChangeMethod>>()
        {            
            { new ValueDescription<RateOfChangeMethod>(RateOfChangeMethod.None, "None", "Do not make any calculations") },
            { new ValueDescription<RateOfChangeMethod>(RateOfChangeMethod.ChangeOverPeriodValue, "Change over period value", "Calculate the change over the time period") },
            { new ValueDescription<RateOfChangeMethod>(RateOfChangeMethod.ChangeOverPeriodPercentage, "Change over period %", "Calculate the percentage change over the time period") },
            { new ValueDescription<RateOfChangeMethod>(RateOfChangeMethod.AnnualRateValue, "Annual rate value", "Calculate the sum of the values over the time period and then scale the result to a yearly level") },
            { new ValueDescription<RateOfChangeMethod>(RateOfChangeMethod.AnnualRatePercentage, "Annual rate %", "Calculate the percentage change over the time period and then annualize") },
            { new ValueDescription<RateOfChangeMethod>(RateOfChangeMethod.LogChangeOverPeriod, "Logarithmic change over period %", "Calculate the logarithmic percentage change over the time period") }
        };

        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Forwards under the generic EnumVariable<RateOfChangeMethod> type rather than this
            // class, passing the store, variable map and converter through unchanged.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumVariable<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>), __store, __variables, __converter);
        }

        /// <summary>
        /// C# runs this once, before the first instance is created or a static member is used, so
        /// the hook exists only after the type has been touched. The Methods initializer runs
        /// before this body.
        /// </summary>
        static RateOfChangeMethodVariable()
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable>(ApplyVariablesGenerated);
        }
    }
}
