using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.MacroOutputPresentation
{
    /// <summary>
    /// Description of MacroOutputAnalysisProperties.
    /// </summary>
    public class MacroOutputAnalysisProperties : PropertyChangedBase
    {
    }
}
