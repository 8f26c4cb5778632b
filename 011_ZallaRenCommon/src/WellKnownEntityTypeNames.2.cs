/*
 * Defines the fixed strings used in an entity's EntityType attribute and two helpers over them.
 * IsDictionaryEntity sorts a type into dictionary or non-dictionary entities, and ReuseName hands
 * back the matching constant for a known type. All comparisons are exact and case-sensitive, since
 * they use string equality and a switch over constants.
 */
using System.Collections.Generic;

namespace ZallaRen.Common
{
    /// <summary>
    /// Values that are parsed from the entity XML attribute "EntityType".
    /// </summary>
    public static class WellKnownEntityTypeNames
    {
        /// <summary>
        /// Time series in the database.
        /// </summary>
        public const string TimeSeries = "TimeSeries";

        /// <summary>
        /// This value is obsolete and should no longer be used.
        /// </summary>
        public const string Category = "Category"; // Actually "Category/Subject/Topic" - do not use!

        /// <summary>
        /// Time series from releases.
        /// </summary>
        public const string Release = "Release";

        /// <summary>
        /// Contributing institution for the time series data..
        /// </summary>
        public const string Source = "Source";

        /// <summary>
        /// This value is obsolete and should no longer be used.
        /// </summary>
        public const string Index = "Index";

        /// <summary>
        /// Commodity, future, equity, fund or index.
        /// </summary>
        public const string Security = "Security";

        /// <summary>
        /// Country, group or statistical region
        /// </summary>
        public const string Region = "Region";

        /// <summary>
        /// An error
        /// </summary>
        public const string Error = "Error";

        /// <summary>
        /// RegionKey
        /// </summary>
        public const string RegionKey = "RegionKey";

        /// <summary>
        /// Exchange data from exchange-traded funds and futures.
        /// </summary>
        public const string Exchange = "Exchange";

        /// <summary>
        /// Sovereign region and group containing its sub-entities.
        /// </summary>
        public const string Issuer = "Issuer";

        /// <summary>
        /// A classification for categorization or textual search.
        /// </summary>
        public const string Classification = "Classification";

        /// <summary>
        /// List
        /// </summary>
        public const string List = "List";

        /// <summary>
        /// Check if an EntityType is in the dictionary
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns>False if Error, TimeSeries or List</returns>
        public static bool IsDictionaryEntity(string entityType)
        {
            // Only these three are excluded. Everything else counts as a dictionary entity,
            // including the obsolete Category and Index, unknown names, null, and differently
            // cased text such as "timeseries".
            if (entityType == Error || entityType == TimeSeries || entityType == List)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a name which is suitable if you want to create an entity with a specific name.
        /// </summary>
        /// <returns>The well-known name, or the given entity type if it is not a well-known one</returns>
        public static string ReuseName(string entityType)
        {
            // For a known name the constant itself is returned; being a literal, it is the
            // interned instance, equal in content to the argument. Error is not listed and, like
            // any unknown or null input, reaches default, which returns the argument unchanged.
            // For example, ReuseName("Region") returns the Region constant, while
            // ReuseName("region") returns "region".
            switch (entityType)
            {
                case TimeSeries:
                    return TimeSeries;

                case Release:
                    return Release;

                case Source:
                    return Source;

                case Index:
                    return Index;

                case Security:
                    return Security;

                case Region:
                    return Region;

                case RegionKey:
                    return RegionKey;

                case Exchange:
                    return Exchange;

                case Issuer:
                    return Issuer;

                case Classification:
                    return Classification;

                case List:
                    return List;

                case Category:
                    return Category;

                default: 
                    return entityType;
            }
        }
    }
}
