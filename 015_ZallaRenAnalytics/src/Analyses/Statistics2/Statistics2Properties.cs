namespace ZallaRen.Analytics.Analyses.Statistics2
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    /// <summary>
    /// Properties for the Statistical element.
    /// </summary>
    public class Statistics2Properties : PropertyChangedBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use the default channel id for non auto methods.
        /// </summary>
        /// <remarks>
        /// Was named CanSetDefault, but that is a db property so has to have same name.
        /// </remarks>
        [ManuscriptProperty("Use default channel id for auto list method.", Default = false)]
        public bool UseDefaultChannelIdForAutoMethod
        {
            // The backing field keeps the older name, while the property has the newer one.
            get => this.m_canSetDefault;

            set
            {
                _ = this.UpdateProperty(ref this.m_canSetDefault, value);
            }
        }

        /// <summary>
        /// Nested so that each method's properties are stored under this element.
        /// </summary>
        [ManuscriptNestedProperty]
        public StatisticsMethodPropertiesCollection Methods { get; set; } = new StatisticsMethodPropertiesCollection();

        private bool m_canSetDefault = false;
    }
}
