/*
 * Defines an AxisTitleLocation variable that only names its type and VariableType, and registers a
 * callback that forwards application to the handler for its generic base type. Unlike its
 * siblings, it has no list of labelled choices.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class AxisTitleLocationVariable : EnumVariable<AxisTitleLocation>
    {
        public override string TypeName
        {
            get { return "Axis title location"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.AxisTitleLocation; }
        }

        static AxisTitleLocationVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<AxisTitleLocationVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Passes the store, variables and converter straight through, keyed on
        /// EnumVariable&lt;AxisTitleLocation&gt;.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<AxisTitleLocation>), __store, __variables, __converter);
        }
    }
}
