/*
 * Defines a variable that holds a GraphAreaBorderSide value. Its choices carry an extra string
 * beside each label, unlike the single-label lists in the sibling variable classes. It names its
 * type and VariableType, and a static constructor registers an apply callback with
 * ManuscriptUtilities. The callback passes the store, variables and converter unchanged to the
 * handler for EnumVariable<GraphAreaBorderSide>.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class BorderSidesVariable : EnumVariable<GraphAreaBorderSide>
    {
        public override string TypeName
        {
            get { return "Border sides"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.BorderSides; }
        }
        
        /// <summary>
        /// Each entry uses the two-type-argument ValueDescription and takes the value, then a
        /// string named after an icon, then the readable label. For example, LeftRight pairs with
        /// "BorderSidesLeftRightIcon" and "Left, right". There are six entries, with All first and
        /// Bottom last, and BorderSides enumerates them in that order.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<GraphAreaBorderSide, string>> BorderSidesDescriptions =
            new List<ValueDescription<GraphAreaBorderSide, string>>
                {
                    new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.All,
                                                                      "BorderSidesAllIcon", "All sides"),
                    new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.LeftBottomRight,
                                                                      "BorderSidesLeftBottomRightIcon", "Left, bottom, right"),
                    new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.LeftRight,
                                                                     "BorderSidesLeftRightIcon","Left, right"),
                    new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.VisibleAxis,
                                                                      "BorderSidesLineAxisIcon", "Visible axes"),
                    new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.VisibleLeftRight,
                                                                      "BorderSidesVisibleLeftRightIcon", "Visible left, right"),
                    new ValueDescription<GraphAreaBorderSide, string>(GraphAreaBorderSide.Bottom,
                                                                      "BorderSidesBottomIcon", "Bottom"),
                };

        /// <summary>
        /// Returns the shared static collection itself, so every instance offers the same six
        /// entries.
        /// </summary>
        public static IEnumerable<ValueDescription<GraphAreaBorderSide, string>> BorderSides
        {
            get
            {
                return BorderSidesDescriptions;
            }
        }

        /// <summary>
        /// Runs once, before the type is first used, and only then registers the callback.
        /// </summary>
        static BorderSidesVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<BorderSidesVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Names typeof(EnumVariable&lt;GraphAreaBorderSide&gt;) and not this class when applying
        /// variables.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<GraphAreaBorderSide>), __store, __variables, __converter);
        }
    }
}
