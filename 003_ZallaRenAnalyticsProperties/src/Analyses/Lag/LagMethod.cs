/*
 * Declares lag method choices; None, at zero, is the default value.
 */
using ZallaRen.Common;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsProperties.Analyses.Lag
{
    public enum LagMethod
    {
        None,

        Lead,

        Lag
    }
}
