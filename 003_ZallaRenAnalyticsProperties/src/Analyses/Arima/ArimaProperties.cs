/*
 * Declares an empty ARIMA properties type that only inherits PropertyChangedBase.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Arima;

public class ArimaProperties : PropertyChangedBase
{
}
