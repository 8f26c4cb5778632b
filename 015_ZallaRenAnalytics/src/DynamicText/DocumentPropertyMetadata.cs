/*
 * Immutable description of one document property: its name, description, type code and hidden
 * flag. The constructor rejects a null name or description and TypeCode.Empty, so every instance
 * carries non-null text and a concrete type code.
 */
using System;

namespace ZallaRen.Analytics.DynamicText
{
    public class DocumentPropertyMetadata
    {
        public DocumentPropertyMetadata(string name, string description, TypeCode propertyType, bool hidden)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Description = description ?? throw new ArgumentNullException(nameof(description));
            if (propertyType == TypeCode.Empty)
            {
                throw new ArgumentOutOfRangeException(nameof(propertyType), propertyType, "Empty is not allowed.");
            }
            PropertyType = propertyType;
            Hidden = hidden;
        }

        public string Name { get; }

        public string Description { get; }

        public TypeCode PropertyType { get; }

        public bool Hidden { get; }
    }
}
