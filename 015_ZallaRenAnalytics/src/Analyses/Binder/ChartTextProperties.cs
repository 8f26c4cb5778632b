namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// The chart text default properties.
    /// </summary>
    /// <seealso cref="ChartTextTemplateProperties" />
    public class ChartTextDefaultProperties : ChartTextTemplateProperties
    {
        /// <summary>
        /// A value indicating whether to use custom width on the text.
        /// </summary>
        private bool m_useCustomWidth;

        /// <summary>
        /// A value indicating whether to use a custom height.
        /// </summary>
        private bool m_useCustomHeight;

        /// <summary>
        /// A value indicating whether to use a custom distance.
        /// </summary>
        private bool m_useCustomDistance;

        /// <summary>
        /// A value indicating whether to use a custom position.
        /// </summary>
        private bool m_useCustomPosition;

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom width on this text.
        /// </summary>
        [ManuscriptProperty("Use custom width", Default = false, IsPinning = true)]
        public bool UseCustomWidth
        {
            get
            {
                return this.m_useCustomWidth;
            }

            set
            {
                // The UseCustom flags are marked as pinning, so each one decides whether its
                // matching template value is used on this text.
                this.UpdateProperty(ref this.m_useCustomWidth, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom height.
        /// </summary>
        [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
        public bool UseCustomHeight
        {
            get
            {
                return this.m_useCustomHeight;
            }

            set
            {
                this.UpdateProperty(ref this.m_useCustomHeight, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom distance.
        /// </summary>
        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomDistance
        {
            get
            {
                return this.m_useCustomDistance;
            }

            set
            {
                // Pairs with Distance in the template properties.
                this.UpdateProperty(ref this.m_useCustomDistance, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom position.
        /// </summary>
        [ManuscriptProperty("Use custom position", Default = false, IsPinning = true)]
        public bool UseCustomPosition
        {
            get
            {
                return this.m_useCustomPosition;
            }

            set
            {
                // Pairs with Position in the template properties, which defaults to Hidden.
                this.UpdateProperty(ref this.m_useCustomPosition, value);
            }
        }
    }

    /// <summary>
    /// The chart text properties.
    /// </summary>
    /// <seealso cref="ChartTextDefaultProperties" />
    public class ChartTextProperties : ChartTextDefaultProperties
    {
    }
}
