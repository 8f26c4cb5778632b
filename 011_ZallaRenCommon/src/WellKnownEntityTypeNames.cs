/*
 * String constants for well-known entity type names, with a check for which types count as
 * dictionary entities and a lookup that swaps a matching name for its constant.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.Common
{
    public static class WellKnownEntityTypeNames
    {
        public const string TimeSeries = "TimeSeries";

        public const string Category = "Category";

        public const string Release = "Release";

        public const string Source = "Source";

        public const string Index = "Index";

        public const string Security = "Security";

        public const string Region = "Region";

        public const string Error = "Error";

        public const string RegionKey = "RegionKey";

        public const string Exchange = "Exchange";

        public const string Issuer = "Issuer";

        public const string Classification = "Classification";

        public const string List = "List";

        public static bool IsDictionaryEntity(string entityType)
        {
            // An ordinal, case-sensitive test. Any other value counts, including unknown names and
            // null.
            return entityType != Error
                   && entityType != TimeSeries
                   && entityType != List;
        }

        /// <summary>
        /// Returns the constant string instance for a matching name, so equal strings built at
        /// runtime can share one instance. Error and unknown names are returned as passed.
        /// </summary>
        public static string ReuseName(string entityType)
        {
            switch (entityType)
            {
                case TimeSeries: return TimeSeries;
                case Release: return Release;
                case Source: return Source;
                case Index: return Index;
                case Security: return Security;
                case Region: return Region;
                case RegionKey: return RegionKey;
                case Exchange: return Exchange;
                case Issuer: return Issuer;
                case Classification: return Classification;
                case List: return List;
                case Category: return Category;

                default: return entityType;
            }
        }
    }
}
