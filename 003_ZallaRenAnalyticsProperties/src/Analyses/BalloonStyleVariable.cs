/*
 * Defines a variable that holds a BalloonStyle, with two labelled choices exposed through a static
 * property. The static constructor registers a callback with ManuscriptUtilities. That callback
 * forwards the store, variables and converter unchanged to the handler for
 * EnumVariable<BalloonStyle>.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class BalloonStyleVariable : EnumVariable<BalloonStyle>
    {
        /// <summary>
        /// The order here is the order BalloonStyles yields: Balloon, then Speech.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<BalloonStyle>> BalloonStyleDescriptions =
            new List<ValueDescription<BalloonStyle>>
                {
                    new ValueDescription<BalloonStyle>(BalloonStyle.Balloon, "Balloon"),
                    new ValueDescription<BalloonStyle>(BalloonStyle.Speech, "Speech")
                };
        
        public override string TypeName
        {
            get { return "Balloon style"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.BalloonStyle; }
        }

        public static IEnumerable<ValueDescription<BalloonStyle>> BalloonStyles 
        {
            get { return BalloonStyleDescriptions; }
        }

        /// <summary>
        /// Runs once, on first use of the type, before any instance exists.
        /// </summary>
        static BalloonStyleVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<BalloonStyleVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Keyed on the generic base type rather than on BalloonStyleVariable.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<BalloonStyle>), __store, __variables, __converter);
        }
    }
}
