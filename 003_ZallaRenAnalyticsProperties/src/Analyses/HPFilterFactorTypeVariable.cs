/*
 * Enum-backed document variable for choosing how a smoothing factor is given, with its own type
 * name, a variable type tag and a fixed list of choices; BaseName is inherited unchanged. Its
 * static constructor registers an apply hook with ManuscriptUtilities, keyed on this class.
 */
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public sealed class HPFilterFactorTypeVariable : EnumVariable<HPFilterFactorType>
    {
        public override string TypeName
        {
            get
            {
                return "Smoothing factor";
            }
        }

        public override VariableType InstanceType
        {
            get
            {
                return VariableType.SmoothingFactorType;
            }
        }

        /// <summary>
        /// Two choices in this order, each with a label and a null description. The list is built
        /// once when the class is initialized and is shared by all callers.
        /// </summary>
        public static IReadOnlyCollection<ValueDescription<HPFilterFactorType>> Types { get; } = new List<ValueDescription<HPFilterFactorType>>()
        {            
            { new ValueDescription<HPFilterFactorType>(HPFilterFactorType.FrequencyAdjusted, "Frequency adjusted", null) },
            { new ValueDescription<HPFilterFactorType>(HPFilterFactorType.Lambda, "Lambda", null) }
        };

        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Forwards to ApplyVariables under the generic EnumVariable<HPFilterFactorType> type
            // rather than this class, passing the store, variable map and converter through
            // unchanged.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumVariable<global::ZallaRen.AnalyticsProperties.Analyses.Smoothing.HPFilterFactorType>), __store, __variables, __converter);
        }

        static HPFilterFactorTypeVariable()
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.HPFilterFactorTypeVariable>(ApplyVariablesGenerated);
        }
    }
}
