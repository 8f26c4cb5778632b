/*
 * Describes a family of list channels, with a shared Meta collection, an optional AttributeKey and
 * the per-channel ListChannelMetadata items. The convenience constructors differ only in how they
 * derive each channel's key before passing to the main constructor. That constructor replaces a
 * null Meta with the empty collection.
 */
using System.Text.Json.Serialization;

namespace ZallaRen.Common.Entities
{
    public sealed class ListMetadata
    {
        /// <summary>
        /// Each collection's values under attributeKey become that channel's key, and the same
        /// collection serves as both its list and result metadata.
        /// </summary>
        public ListMetadata(string family, string? attributeKey, IEnumerable<MetaAttributeCollection> items, MetaAttributeCollection? meta = null)
            : this(family, attributeKey, items.Select(m => new ListChannelMetadata(new ListKeyValue(m.GetValues(attributeKey)), m, m)).ToList(), meta)
        {
        }

        public ListMetadata(string family, IEnumerable<(ListKeyValue KeyValue, MetaAttributeCollection Meta)> items, MetaAttributeCollection? meta = null)
            : this(family, null, items.Select(m => new ListChannelMetadata(m.KeyValue, m.Meta, m.Meta)), meta)
        {
        }

        /// <summary>
        /// Without an attribute key, channels get keys from their position, so the third item is
        /// keyed "tag2" and AttributeKey stays null.
        /// </summary>
        public ListMetadata(string family, IEnumerable<MetaAttributeCollection> items)
        {
            Family = family;
            Items = items.Select((m, i) => new ListChannelMetadata(new ListKeyValue("tag" + i), m, m)).ToList();
            Meta = MetaAttributeCollection.Empty;
        }

        public ListMetadata(string family, string? attributeKey, IEnumerable<ListChannelMetadata> items, MetaAttributeCollection? meta = null)
            : this(family, attributeKey, items.ToList(), meta)
        {
        }

        public ListMetadata(string family, string? attributeKey, IReadOnlyList<ListChannelMetadata> items, MetaAttributeCollection? meta = null)
        {
            Family = family;
            AttributeKey = attributeKey;
            Items = items;
            Meta = meta ?? MetaAttributeCollection.Empty;
        }

        /// <summary>
        /// Keeps the family and attribute key from other but not its Meta, and a null meta here
        /// becomes the empty collection.
        /// </summary>
        public ListMetadata(ListMetadata other, IReadOnlyList<ListChannelMetadata> items, MetaAttributeCollection? meta = null)
            : this(other.Family, other.AttributeKey, items, meta)
        {
        }

        [JsonConstructor]
        public ListMetadata(MetaAttributeCollection meta, string family, string attributeKey, IReadOnlyList<ListChannelMetadata> items)
        {
            Meta = meta;
            Family = family;
            AttributeKey = attributeKey;
            Items = items;
        }

        public MetaAttributeCollection Meta { get; }

        public string Family { get; }

        public string? AttributeKey { get; }

        public IReadOnlyList<ListChannelMetadata> Items { get; }
    }
}
