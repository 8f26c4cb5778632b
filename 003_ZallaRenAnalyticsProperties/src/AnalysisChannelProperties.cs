using ZallaRen.Common;
using ZallaRen.Common.Collections;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Analysis channel properties.
    /// </summary>
    public sealed class AnalysisChannelProperties
        : ManuscriptPropertiesBase
    {
        /// <summary>
        /// Create and clear.
        /// </summary>
        public AnalysisChannelProperties(string id)
            : this(id, ImmutableSearchTree<string, object>.Empty)
        {
            // Id is already set by the chained constructor; this second assignment leaves it
            // unchanged.
            Id = id;
        }

        /// <summary>
        /// Create given property store.
        /// </summary>
        [JsonConstructor]
        public AnalysisChannelProperties(string id, ImmutableSearchTree<string, object> manuscriptPropertyStore)
            : base(manuscriptPropertyStore)
        {
            Id = id;
        }

        /// <summary>
        /// Get the channel id.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var that = obj as AnalysisChannelProperties;
            // Two channels are equal only when both the id and the property store match, and an
            // object of another type never matches.
            return that != null && Id == that.Id && base.Equals(obj);
        }

        /// <summary>
        /// Get hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Id must be non-null here, otherwise the hash throws a NullReferenceException.
            return base.GetHashCode() ^ Id.GetHashCode();
        }
    }
}
