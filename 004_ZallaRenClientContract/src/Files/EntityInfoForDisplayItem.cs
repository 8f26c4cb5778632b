/*
 * Immutable record pairing a description and comment with an untyped value, all set once through
 * the constructor.
 */
namespace ZallaRen.ClientContract.Files
{
    public record EntityInfoForDisplayItem
    {
        public EntityInfoForDisplayItem(string description, string comment, object value)
        {
            Description = description;
            Comment = comment;
            Value = value;
        }

        public string Description { get; }

        public string Comment { get; }

        /// <summary>
        /// Typed as object, so readers must cast or format it themselves.
        /// </summary>
        public object Value { get; }
    }
}
