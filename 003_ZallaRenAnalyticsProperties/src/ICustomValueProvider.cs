/*
 * Supplies an IsOverride flag, property metadata keyed by string, and a TryGetValue lookup that
 * returns a key, a value and a forced value.
 */
namespace ZallaRen.AnalyticsProperties
{
    using System.Collections.Generic;

    public interface ICustomValueProvider
    {
        bool IsOverride { get; }

        IDictionary<string, DocumentPropertyMetadata> AllProperties { get; }
        bool TryGetValue(string propertyName, out (string key, string value, object forcedValue) value);
    }
}
