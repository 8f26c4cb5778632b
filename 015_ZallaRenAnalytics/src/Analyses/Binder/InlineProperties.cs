namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// The inline properties.
    /// </summary>
    /// <seealso cref="ZallaRen.Analytics.Analyses.CommonProperties.OrderedChannelPropertiesBase" />
    public abstract class InlineProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// The inline type.
        /// </summary>
        private InlineType m_inlineType;

        /// <summary>
        /// Gets or sets the type of the inline.
        /// </summary>
        /// <value>The type of the inline.</value>
        [ManuscriptProperty("Inline type", Default = InlineType.Run)]
        public InlineType InlineType
        {
            get
            {
                return this.m_inlineType;
            }

            set
            {
                // Defaults to InlineType.Run per the attribute.
                this.UpdateProperty(ref this.m_inlineType, value);
            }
        }
    }
}
