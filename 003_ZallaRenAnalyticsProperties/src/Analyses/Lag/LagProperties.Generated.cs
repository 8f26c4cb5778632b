/*
 * Declares a property-change-aware class with no members of its own, so all its behaviour comes
 * from PropertyChangedBase.
 */
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Analyses.Lag
{
    public class LagProperties : PropertyChangedBase
    {
        
    }
}
