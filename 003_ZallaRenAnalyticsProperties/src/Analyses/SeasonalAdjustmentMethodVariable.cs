/*
 * Enum-backed document variable for the seasonal adjustment method. It supplies type and base
 * names, a variable type tag and three choices without descriptions, exposed through a static
 * property. Unlike the sealed sibling variables, this class can be subclassed, so its overrides
 * may be replaced further down. Its static constructor registers an apply hook with
 * ManuscriptUtilities.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
using ZallaRen.Common.Entities;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class SeasonalAdjustmentMethodVariable : EnumVariable<SeasonalAdjustmentMethod>
    {
        #region Static Variables

        /// <summary>
        /// None, Additive, Multiplicative in that order, each with a label and a null description.
        /// The list is built once when the class is initialized.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<SeasonalAdjustmentMethod>> SeasonalAdjustments = new List<ValueDescription<SeasonalAdjustmentMethod>>()
        {
            new ValueDescription<SeasonalAdjustmentMethod>(SeasonalAdjustmentMethod.None, "None", null),
            new ValueDescription<SeasonalAdjustmentMethod>(SeasonalAdjustmentMethod.Additive, "Additive", null),
            new ValueDescription<SeasonalAdjustmentMethod>(SeasonalAdjustmentMethod.Multiplicative, "Multiplicative", null)
        };
        #endregion

        #region DocumentVariable

        public override string TypeName
        {
            get
            {
                return "Seasonal adjustment method";
            }
        }

        public override string BaseName
        {
            get
            {
                return "seasonalAdjustmentMethod";
            }
        }

        public override VariableType InstanceType
        {
            get
            {
                return VariableType.SeasonalAdjustmentMethod;
            }
        }        
        #endregion

        #region Variable constants
        public static IEnumerable<ValueDescription<SeasonalAdjustmentMethod>> SeasonalAdjustmentValues
        {
            get
            {
                // Returns the stored list object itself, typed as an enumerable, so every caller
                // sees the same instance.
                return SeasonalAdjustments;
            }
        }
        #endregion

        #region IManuscriptPropertiesStore
        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Forwards under EnumVariable<SeasonalAdjustmentMethod> rather than this class, with
            // the store, variable map and converter unchanged.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.EnumVariable<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentMethod>), __store, __variables, __converter);
        }

        static SeasonalAdjustmentMethodVariable()
        {
            // Runs once on first use of the type; the list initializer above runs before it.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodVariable>(ApplyVariablesGenerated);
        }
        #endregion
    }
}
