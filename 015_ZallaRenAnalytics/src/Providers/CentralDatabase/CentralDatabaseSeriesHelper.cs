/*
 * Supplies the attribute that marks a central database series as embedded. It is offered both as a
 * read-only list of name and value pairs and as a method that adds the same pair to a collection.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public static class CentralDatabaseSeriesHelper
    {
        /// <summary>
        /// Default attributes applied to all CentralDatabase series.
        /// </summary>
        public static ICollection<Tuple<string, object>> DefaultMetadata { get; } = Array.AsReadOnly(new[] { Tuple.Create<string, object>("IHSeriesType", "embedded") });

        public static void AddDefaultAttributes(MetaAttributeCollection collection)
        {
            collection.Add("IHSeriesType", "embedded");
        }
    }
}
