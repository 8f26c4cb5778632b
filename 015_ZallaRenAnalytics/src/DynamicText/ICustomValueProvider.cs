using System.Collections.Generic;

namespace ZallaRen.Analytics.DynamicText
{
    /// <summary>
    /// interface for finding the custom values for the unknown section because it doesnt know all those elements available
    /// </summary>
    public interface ICustomValueProvider
    {
        /// <summary>
        /// Indication as to whether this is an override for known names if it has the name
        /// </summary>
        bool IsOverride { get; }

        /// <summary>
        /// return all the properties this can provide
        /// </summary>
        IDictionary<string, DocumentPropertyMetadata> AllProperties { get; }

        /// <summary>
        /// return the value assigned for the name, false if there is no associated value
        /// </summary>
        /// <param name="propertyName">key</param>
        /// <param name="value">recipient of value</param>
        /// <returns>whether value was found</returns>
        bool TryGetValue(string propertyName, out (string displayName, string typeDescription, object value)  value);
    }
}
