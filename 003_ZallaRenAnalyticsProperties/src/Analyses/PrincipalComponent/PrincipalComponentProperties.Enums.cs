/*
 * Declares principal component direction, model type and include state choices; each enum's first
 * member is its zero default.
 */
using ZallaRen.Common;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent
{
    public enum ComponentDirection
    {
        Greatest,

        Smallest,

        All
    }

    public enum PrincipalComponentModelType
    {
        Default,

        Simple
    }

    public enum IncludeState
    {
        Default,

        Include,

        Exclude
    }
}
