/*
 * Enum-backed document variable for choosing a statistics calculation, with type and base names, a
 * variable type tag and a fixed list of eleven choices. Its static constructor registers an apply
 * hook with ManuscriptUtilities, keyed on this class. That hook forwards to the shared
 * ApplyVariables routine under the generic enum variable type.
 */
using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public sealed class StatisticsCalculationMethodVariable : EnumVariable<CalculationMethod>
    {
        public override string TypeName
        {
            get
            {
                return "Statistics calculation method";
            }
        }

        public override string BaseName
        {
            get
            {
                return "statisticsCalculation";
            }
        }

        public override VariableType InstanceType
        {
            get
            {
                return VariableType.StatisticsCalculationMethod;
            }
        }

        /// <summary>
        /// Eleven entries with None first; only None carries a description, and the rest pass null.
        /// The list is built once at type initialization and shared by all callers. A new
        /// CalculationMethod member does not appear here until an entry is added.
        /// </summary>
        public static IReadOnlyCollection<ValueDescription<CalculationMethod>> Methods { get; } = new List<ValueDescription<CalculationMethod>>()
        {            
            { new ValueDescription<CalculationMethod>(CalculationMethod.None, "None", "Do not make any calculatons") },
            { new ValueDescription<CalculationMethod>(CalculationMethod.Mean, "Mean", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.Median, "Median", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.Min, "Min", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.Max, "Max", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.Trend, "Trend", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.ExponentialTrend, "Exponential trend", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.Percentile, "Percentile", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.Line, "Line", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.Standardize, "Standardize", null) },
            { new ValueDescription<CalculationMethod>(CalculationMethod.PercentRank, "Percent rank", null) }
        };

        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Uses EnumVariable<CalculationMethod> as the type argument rather than this class;
            // the store, variable map and converter pass through unchanged.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumVariable<global::ZallaRen.AnalyticsProperties.Analyses.Statistics2.CalculationMethod>), __store, __variables, __converter);
        }

        static StatisticsCalculationMethodVariable()
        {
            // Runs once, before the first instance is created or a static member is used, so
            // registration waits until the type is touched.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodVariable>(ApplyVariablesGenerated);
        }
    }
}
