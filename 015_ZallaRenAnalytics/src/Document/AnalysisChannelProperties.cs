namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Analysis channel properties.
    /// </summary>
    public sealed class AnalysisChannelProperties : ManuscriptPropertiesBase
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="AnalysisChannelProperties" /> class.
        /// </summary>
        /// <param name="id">The instance id of this analysis channel</param>
        /// <param name="documentPropertyStore">The project property store.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="documentPropertyStore" /> is <b>null</b>.</exception>
        public AnalysisChannelProperties(string id, Framework.Collections.ImmutableSearchTree<string, object> documentPropertyStore)
            : base(documentPropertyStore)
        {
            // Id is not checked for null, but GetHashCode dereferences it, so a null Id makes
            // hashing throw.
            Id = id;
        }

        /// <summary>
        /// Gets the id of the ChannelProperty. Typically this is the instance Id.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Equality requires the same Id and base equality, which presumably compares the stores.
        /// Two channels with identical content but different ids are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as AnalysisChannelProperties;

            return other != null && Id == other.Id && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ Id.GetHashCode();
        }
    }
}
