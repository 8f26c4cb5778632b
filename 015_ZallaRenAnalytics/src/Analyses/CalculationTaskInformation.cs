namespace ZallaRen.Analytics.Analyses {
    using System;
    using ZallaRen.Common.Entities;

    /// <summary>
    ///     Generates calculation task information from a given meta data used to calculate a specific plot.
    /// </summary>
    public sealed class CalculationTaskInformation {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CalculationTaskInformation" /> class.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="description">The description.</param>
        /// <param name="metaAttributeCollection">The associated meta data.</param>
        /// <param name="isOrdinal">if set to <c>true</c> then graph is an ordinal graph.</param>
        /// <param name="listId">The list id.</param>
        /// <exception cref="ArgumentNullException"><paramref name="channelId" /> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">
        ///     <paramref name="channelId" /> is a zero length character string or contains only whitespace characters.
        /// </exception>
        public CalculationTaskInformation(string channelId, string description, MetaAttributeCollection metaAttributeCollection, bool isOrdinal, string listId) {
            // Only the channel id is validated here; description, meta data and list id may each
            // be null.
            ArgumentExceptionEx.ThrowIfNullOrEmpty(channelId, nameof(channelId));
            ChannelId                 = channelId;
            this.Description          = description;
            this.MetaAttributes       = metaAttributeCollection;
            this.IsOrdinal            = isOrdinal;
            // Fields are assigned before the immutability check, so a failing check still throws
            // and no instance escapes.
            this.ListId = listId;

            // A null collection is accepted; a non-null one must already be immutable, because the
            // task keeps the reference rather than a copy and later changes would alter its
            // inputs.
            if (metaAttributeCollection is not null && !metaAttributeCollection.IsImmutable) {
                throw new ArgumentException("The meta data used in a calculation task must be immutable.", nameof(metaAttributeCollection));
            }
        }

        /// <summary>Gets the channel id.</summary>
        /// <value>The channel id.</value>
        public string ChannelId { get; }

        /// <summary>Gets the description.</summary>
        public string Description { get; }

        /// <summary>Gets the meta data.</summary>
        /// <value>The meta data.</value>
        public MetaAttributeCollection MetaAttributes { get; }

        /// <summary>Gets a value indicating whether this instance is ordinal.</summary>
        /// <value><c>true</c> if this instance is ordinal; otherwise, <c>false</c>.</value>
        public bool IsOrdinal { get; }

        /// <summary>Gets the list id.</summary>
        /// <value>The list id.</value>
        public string ListId { get; }
    }
}
