using System;

namespace ZallaRen.Utilities;

public static class VersionExtensions
{
    /// <summary>
    /// The higher of two versions; a null version counts as lower than any other.
    /// </summary>
    public static Version? Highest(this Version? @this, Version? other)
     => @this == null || other != null && other > @this ? other : @this;

    /// <summary>
    /// The version as users read it: major and minor, and the build where it is set.
    /// </summary>
    public static string Description(this Version @this)
     => @this.ToString(@this.Build > 0 ? 3 : 2);
}
