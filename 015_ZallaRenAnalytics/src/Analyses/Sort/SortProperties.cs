namespace ZallaRen.Analytics.Analyses.Sort
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    /// <summary>
    /// Properties for sorting manuscript element.
    /// </summary>
    public class SortProperties : PropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// If true exclude any output observations that are missing in the master series.
        /// </summary>
        private bool m_excludeMissingRelativeObservations;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value determining whether to exclude series values that is missing in the master series.
        /// </summary>
        [ManuscriptProperty("Exclude values that are missing in the master series", Default = false)]
        public bool ExcludeMissingRelativeObservations
        {
            // Defaults to false, so by default observations missing in the master series stay in
            // the output.
            get
            {
                return this.m_excludeMissingRelativeObservations;
            }

            set
            {
                this.UpdateProperty(ref this.m_excludeMissingRelativeObservations, value);
            }
        }
        #endregion
    }
}
