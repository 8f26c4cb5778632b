/*
 * Converts GraphGroupType values to and from text; parsing ignores case, so the lower-case output
 * of GraphGroupTypeToString parses back to the same value.
 */
namespace ZallaRen.Analytics.Analyses
{
    using System;


    public static class GraphGroupTypeHelper
    {
        public static GraphGroupType ParseGraphGroupType(string graphGroupType)
        {
            return (GraphGroupType)Enum.Parse(
                typeof(GraphGroupType),
                graphGroupType,
                true);
        }

        public static string GraphGroupTypeToString(GraphGroupType graphGroupType)
        {
            return graphGroupType.ToString().ToLowerInvariant();
        }
    }
}
