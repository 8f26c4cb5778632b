/*
 * Defines a variable that holds a LegendLocation and offers five labelled choices through a static
 * property. The static constructor registers a callback with ManuscriptUtilities. The callback
 * forwards every application unchanged to the handler for EnumVariable<LegendLocation>.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class LegendLocationVariable : EnumVariable<LegendLocation>
    {
        public override string TypeName
        {
            get { return "Legend location"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.LegendLocation; }
        }

        /// <summary>
        /// The labels differ from the member names in two places: Bottom is shown as "Below" and
        /// Top as "Above". The order is Bottom, Left, Right, Top, Floating, and Locations yields
        /// the entries in that order.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<LegendLocation>> AllLocations =
            new List<ValueDescription<LegendLocation>>
                {
                    new ValueDescription<LegendLocation>(LegendLocation.Bottom, "Below"),
                    new ValueDescription<LegendLocation>(LegendLocation.Left, "Left"),
                    new ValueDescription<LegendLocation>(LegendLocation.Right, "Right"),
                    new ValueDescription<LegendLocation>(LegendLocation.Top, "Above"),
                    new ValueDescription<LegendLocation>(LegendLocation.Floating, "Floating"),
                };
        /// <summary>
        /// Returns the one static collection, shared by every instance.
        /// </summary>
        public static IEnumerable<ValueDescription<LegendLocation>> Locations 
        {
            get
            {
                return AllLocations;
            }
        }

        /// <summary>
        /// Runs once, before the first instance or static member is used, and registers the
        /// callback then.
        /// </summary>
        static LegendLocationVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<LegendLocationVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Passes the store, variables and converter straight through under
        /// EnumVariable&lt;LegendLocation&gt;.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<LegendLocation>), __store, __variables, __converter);
        }
    }
}
