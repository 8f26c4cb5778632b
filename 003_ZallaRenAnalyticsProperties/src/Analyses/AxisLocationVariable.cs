/*
 * Defines a variable that holds an AxisLocation, with four labelled choices. It supplies the
 * display name and VariableType its base class asks for. As in the sibling variable classes, a
 * static constructor registers a callback. The callback sends the store, variables and converter
 * to ManuscriptUtilities.ApplyVariables under the generic base type.
 */
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class AxisLocationVariable : EnumVariable<AxisLocation>
    {
        /// <summary>
        /// The list order sets the order of the choices.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<AxisLocation>> AxisLocationDescriptions =
            new List<ValueDescription<AxisLocation>>
                {
                    new ValueDescription<AxisLocation>(AxisLocation.Header, "Header"),
                    new ValueDescription<AxisLocation>(AxisLocation.Footer, "Footer"),
                    new ValueDescription<AxisLocation>(AxisLocation.Both, "Both"),
                    new ValueDescription<AxisLocation>(AxisLocation.None, "None"),
                };
        public override string TypeName
        {
            get { return "Axis location"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.AxisLocation; }
        }

        /// <summary>
        /// Returns the same static collection on every call. Every variable of this type therefore
        /// sees Header, Footer, Both and None in that order.
        /// </summary>
        public static IEnumerable<ValueDescription<AxisLocation>> AxisLocations
        {
            get { return AxisLocationDescriptions; }
        }

        /// <summary>
        /// Runs once, before the first instance or static member is used, so the callback exists
        /// only from that point.
        /// </summary>
        static AxisLocationVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<AxisLocationVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Forwards all three arguments unchanged, keyed on EnumVariable&lt;AxisLocation&gt;.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<AxisLocation>), __store, __variables, __converter);
        }
    }
}
