using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Represents a list of pages created from a partition of attribute values.
    /// </summary>
    public sealed class ListMetadata
    {
        /// <summary>
        /// Gets the metadata that produced this list.
        /// </summary>
        public MetaAttributeCollection Meta { get; }

        /// <summary>
        /// Gets the family filter of all describing meta.
        /// </summary>
        public string Family { get; }

        /// <summary>
        /// Gets the key to partition on.
        /// </summary>
        public string AttributeKey { get; }

        /// <summary>
        /// Gets the available list of uniqueLists for each given attribute value.
        /// </summary>
        public IReadOnlyList<ListChannelMetadata> Items { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListMetadata"/> class.
        /// </summary>
        /// <param name="family">The family.</param>
        /// <param name="attributeKey">The attribute key.</param>
        /// <param name="items">The items.</param>
        /// <param name="meta">The metadata</param>
        public ListMetadata(string family, string attributeKey, IEnumerable<MetaAttributeCollection> items, MetaAttributeCollection meta = null) : this(family, attributeKey, items.Select(m => new ListChannelMetadata(new ListKeyValue(m.GetValues(attributeKey)), m, m)).ToList(), meta)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListMetadata"/> class.
        /// </summary>
        /// <param name="family">The family.</param>
        /// <param name="items">The items.</param>
        /// <param name="meta">The metadata</param>
        public ListMetadata(string family, IEnumerable<(ListKeyValue,MetaAttributeCollection)> items, MetaAttributeCollection meta = null) : this(family, null, items.Select(m => new ListChannelMetadata(m.Item1, m.Item2, m.Item2)), meta)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListMetadata"/> class.
        /// </summary>
        /// <param name="family">The family.</param>
        /// <param name="items">The items.</param>
        public ListMetadata(string family, IEnumerable<MetaAttributeCollection> items) 
        {
            // Two distinct collections with equal contents still become two channels, each keyed
            // by its index.
            Family = family;
            // Each channel gets a synthetic single-value key "tag0", "tag1", … from its position,
            // so keys stay distinct even when items share attribute values. AttributeKey is left
            // null because nothing was partitioned on.
            Items = items.Select((m, i) => new ListChannelMetadata(new ListKeyValue("tag" + i), m, m)).ToList();
            // This overload does not chain, so Meta is set here to the same empty default the
            // optional-parameter constructors use.
            Meta = MetaAttributeCollection.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListMetadata"/> class.
        /// </summary>
        /// <param name="family">The family.</param>
        /// <param name="attributeKey">The attribute key.</param>
        /// <param name="items">The items.</param>
        /// <param name="meta">The metadata</param>
        public ListMetadata(string family, string attributeKey, IEnumerable<ListChannelMetadata> items, MetaAttributeCollection meta = null) : this(family, attributeKey, items.ToList(), meta)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListMetadata"/> class.
        /// </summary>
        /// <param name="family">The family.</param>
        /// <param name="attributeKey">The attribute key.</param>
        /// <param name="items">The items.</param>
        /// <param name="meta">The metadata</param>
        public ListMetadata(string family, string attributeKey, IReadOnlyList<ListChannelMetadata> items, MetaAttributeCollection meta = null)
        {
            // Family is kept as given, and a null family is not rejected.
            Family = family;
            AttributeKey = attributeKey;
            // The list is stored as given, not copied, so later changes by the caller show through
            // Items.
            Items = items;
            // A null meta becomes MetaAttributeCollection.Empty, so code using this path can read
            // Meta without a null check.
            Meta = meta ?? MetaAttributeCollection.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListMetadata"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="items">The items.</param>
        /// <param name="meta">The metadata</param>
        public ListMetadata(ListMetadata other, IReadOnlyList<ListChannelMetadata> items, MetaAttributeCollection meta = null) : this(other.Family, other.AttributeKey, items, meta)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListMetadata"/> class.
        /// </summary>
        /// <param name="meta">The metadata</param>
        /// <param name="family">The family.</param>
        /// <param name="attributeKey">The attribute key.</param>
        /// <param name="items">The items.</param>
        [JsonConstructor]
        public ListMetadata(MetaAttributeCollection meta, string family, string attributeKey, IReadOnlyList<ListChannelMetadata> items)
        {
            // Unlike the other overloads, a null meta stays null here, so a deserialized instance
            // may have a null Meta.
            Meta = meta;
            Family = family;
            AttributeKey = attributeKey;
            Items = items;
        }
    }
}
