using System;

namespace ZallaRen.AnalyticsProperties.Services.MdxUtilities
{
    /// <summary>
    ///     Stores an MDX representation of a restricted variable and whether or
    ///     not that representation can be automatically parsed.
    /// </summary>
    [Serializable]
    public class RestrictionInfo
    {
    }
}
