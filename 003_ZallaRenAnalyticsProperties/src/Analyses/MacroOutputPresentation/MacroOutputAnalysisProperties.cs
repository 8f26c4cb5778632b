using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.GenericTimeSeries;
using ZallaRen.Common.Extensions;
using ZallaRen.Manuscript;
using ZallaRen.Values;

namespace ZallaRen.AnalyticsProperties.Analyses.MacroOutputPresentation
{
    /// <summary>
    /// Description of MacroOutputAnalysisProperties.
    /// </summary>
    public class MacroOutputAnalysisProperties : PropertyChangedBase
    {
    }
}
