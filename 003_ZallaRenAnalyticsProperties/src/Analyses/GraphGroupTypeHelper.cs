/*
 * Writes GraphGroupType values as lowercase member names and reads text back through
 * EnumPoly.Parse with case ignored.
 */
using System;

namespace ZallaRen.AnalyticsProperties.Analyses;

public static class GraphGroupTypeHelper
{
    public static GraphGroupType ParseGraphGroupType(string graphGroupType)
            => EnumPoly.Parse<GraphGroupType>(graphGroupType, ignoreCase: true);

    /// <summary>
    /// ToLowerInvariant keeps the output independent of the current culture.
    /// </summary>
    public static string GraphGroupTypeToString(GraphGroupType graphGroupType)
        => graphGroupType.ToString().ToLowerInvariant();
}
