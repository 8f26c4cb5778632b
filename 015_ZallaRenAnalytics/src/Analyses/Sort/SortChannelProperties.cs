namespace ZallaRen.Analytics.Analyses.Sort
{
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// Sorting channel properties.
    /// </summary>
    public class SortChannelProperties : ListChannelBase
    {
        #region Fields

        /// <summary>
        /// The <see cref="SortDirection"/>.
        /// </summary>
        private SortDirection m_sortDirection;

        /// <summary>
        /// The id of the channel to be used for sorting
        /// </summary>
        private string m_sortChannelId = string.Empty;

        /// <summary>
        /// Maximum number of observations in the output series.
        /// </summary>
        private int? m_outputObservationLimit;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets <see cref="SortDirection"/>.
        /// </summary>
        [ManuscriptProperty("Sort direction", Default = SortDirection.None)]
        public SortDirection SortDirection
        {
            get
            {
                return this.m_sortDirection;
            }

            set
            {
                this.UpdateProperty(ref this.m_sortDirection, value);
            }
        }

        /// <summary>
        /// Gets and sets maximum number of observations in the output series.
        /// </summary>
        [ManuscriptProperty("Max number of output observations", Default = null)]
        public int? OutputObservationLimit
        {
            // Null stands for no limit; this class does not check that a set value is positive.
            get
            {
                return this.m_outputObservationLimit;
            }

            set
            {
                this.UpdateProperty(ref this.m_outputObservationLimit, value);
            }
        }

        /// <summary>
        /// Gets or sets the id of the channel to be used for the sorting.
        /// </summary>
        [ManuscriptProperty("Sort series", Default = "")]
        public string SortChannelId
        {
            get
            {
                return this.m_sortChannelId;
            }

            set
            {
                this.UpdateProperty(ref this.m_sortChannelId, value);
            }
        }
        #endregion
    }
}
