namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// The block properties.
    /// </summary>
    /// <seealso cref="ZallaRen.Analytics.Analyses.CommonProperties.OrderedChannelPropertiesBase" />
    public abstract class BlockProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// The block type.
        /// </summary>
        private BlockType m_blockType;

        /// <summary>
        /// Gets or sets the type of the block.
        /// </summary>
        /// <value>The type of the block.</value>
        [ManuscriptProperty("Block type", Default = BlockType.Section)]
        public BlockType BlockType
        {
            get
            {
                return this.m_blockType;
            }

            set
            {
                // The attribute default is BlockType.Section, so a block with no stored type is
                // read as a section.
                this.UpdateProperty(ref this.m_blockType, value);
            }
        }
    }
}
