#pragma warning disable IDE0130 // Namespace does not match folder structure

using System;

namespace ZallaRen.AnalyticsProperties {

    /// <summary>
    /// Describes a property that should be shown in user interface of as a document property.
    /// </summary>
    public class DocumentPropertyMetadata {

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="name">Unique name of the property.</param>
        /// <param name="description">Description to be shown in the user interface.</param>
        /// <param name="propertyType">The data type of the property.</param>
        /// <param name="hidden">Indicates the property should not be shown in the user interface by default e.g. since they contains reference counters to code blocks.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public DocumentPropertyMetadata(string name, string description, TypeCode propertyType, bool hidden) {
            // A null name or description throws. Empty strings are accepted.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Description = description ?? throw new ArgumentNullException(nameof(description));
            // TypeCode.Empty means no type, so every property must declare a data type. DBNull and
            // Object are still accepted.
            if (propertyType == TypeCode.Empty) {
                throw new ArgumentOutOfRangeException(nameof(propertyType), propertyType, "Empty is not allowed.");
            }
            PropertyType = propertyType;
            // Hidden only sets the default visibility and does not exclude the property from the
            // metadata.
            Hidden = hidden;
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the description of the property. (i.e. may be shown in the user interface).
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Gets the data type of the property.
        /// </summary>
        public TypeCode PropertyType { get; }

        /// <summary>
        /// Gets whether the property should be shown in user interface. If true the property should be hidden by default. 
        /// </summary>
        public bool Hidden { get; }
    }
}
