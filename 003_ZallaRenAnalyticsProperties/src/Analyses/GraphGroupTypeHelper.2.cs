/*
 * Converts GraphGroupType to and from text. Formatting lowercases the member name with the
 * invariant culture, and parsing passes the text to EnumPoly.Parse with its flag set to true.
 */
using System;

namespace ZallaRen.AnalyticsProperties.Analyses;

public static class GraphGroupTypeHelper
{
    public static GraphGroupType ParseGraphGroupType(string graphGroupType)
    {
        return EnumPoly.Parse<GraphGroupType>(graphGroupType, true);
    }

    public static string GraphGroupTypeToString(GraphGroupType graphGroupType)
    {
        return graphGroupType.ToString().ToLowerInvariant();
    }
}
