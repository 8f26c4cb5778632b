/*
 * Immutable description of one document property, checked when it is built: the name and the
 * description must not be null, and the type code must not be TypeCode.Empty, or the constructor
 * throws.
 */
namespace ZallaRen.AnalyticsProperties
{
    public class DocumentPropertyMetadata
    {
        public DocumentPropertyMetadata(string name, string description, System.TypeCode propertyType, bool hidden)
        {
            Name = name ?? throw new System.ArgumentNullException(nameof(name));
            Description = description ?? throw new System.ArgumentNullException(nameof(description));

            // Rejecting Empty means PropertyType always holds an actual type code.
            if (propertyType == System.TypeCode.Empty)
            {
                throw new System.ArgumentOutOfRangeException(nameof(propertyType), propertyType, "Empty is not allowed.");
            }

            PropertyType = propertyType;
            Hidden = hidden;
        }

        public string Name { get; }

        public string Description { get; }

        public System.TypeCode PropertyType { get; }

        public bool Hidden { get; }
    }
}
