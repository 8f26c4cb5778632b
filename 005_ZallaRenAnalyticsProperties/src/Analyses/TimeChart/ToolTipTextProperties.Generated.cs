using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

// Members that [GenerateApplyVariablesMethod] stands for: neither class adds a property that a
// variable can drive, so each hands the store to its base class's handling.
public partial class ToolTipTextProperties
{
    static ToolTipTextProperties()
    {
        ManuscriptUtilities.RegisterApplyVariables<ToolTipTextProperties>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ManuscriptUtilities.ApplyVariables(typeof(TextProperties), __store, __variables, __converter);
    }

    public partial class ToolTipFontProperties
    {
        static ToolTipFontProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ToolTipFontProperties>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(FontProperties), __store, __variables, __converter);
        }
    }
}
