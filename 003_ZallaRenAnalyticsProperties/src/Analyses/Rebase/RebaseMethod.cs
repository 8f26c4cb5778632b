/*
 * Declares rebase method choices; None, at zero, is the default value.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Rebase
{
    public enum RebaseMethod
    {
        None,

        Absolute,

        Relative,

        Additive
    }
}
