/*
 * Defines the two frequency prefixes with their built-in values "Q" and "W" and exposes them to
 * IFrequencyLanguageProvider consumers. The interface getters read through the virtual Actual
 * properties, which by default forward to the manuscript-backed properties, so a subclass can
 * change what consumers see without altering the stored values.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    using System;
    using ZallaRen.Common;
    using ZallaRen.Common.Utilities;

    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class LocalizedFrequencyNameTemplateProperties : PropertyChangedBase, IFrequencyLanguageProvider
    {
        /// <summary>
        /// Initialised to the same value as the attribute Default and the fallback in
        /// LoadRecordFromStoreGenerated, so a new instance and a load from a store without this key
        /// agree.
        /// </summary>
        private string m_quarterlyFrequencyPrefix = "Q";

        /// <summary>
        /// Prefix for display of quarterly data
        /// </summary>
        [ManuscriptProperty("The prefix to use when desplaying dates representing quarterly frequency, for example Q1", Default = "Q")]
        public string QuarterlyFrequencyPrefix
        {
            get
            {
                return m_quarterlyFrequencyPrefix;
            }

            set
            {
                UpdateProperty(ref m_quarterlyFrequencyPrefix, value);
            }
        }

        private string m_weeklyFrequencyPrefix = "W";

        /// <summary>
        /// Prefix for display of weekly data
        /// </summary>
        [ManuscriptProperty("The prefix to use when desplaying dates representing quarterly frequency, for example W1", Default = "W")]
        public string WeeklyFrequencyPrefix
        {
            get
            {
                return m_weeklyFrequencyPrefix;
            }

            set
            {
                UpdateProperty(ref m_weeklyFrequencyPrefix, value);
            }
        }

        /// <summary>
        /// Prefix for display of quarterly data
        /// </summary>
        public virtual string ActualQuarterlyFrequencyPrefix
        {
            get
            {
                return this.QuarterlyFrequencyPrefix;
            }

            // Writes through to QuarterlyFrequencyPrefix, so setting either property changes the
            // same field.
            set
            {
                this.QuarterlyFrequencyPrefix = value;
            }
        }

        /// <summary>
        /// Prefix for display of weekly data
        /// </summary>
        public virtual string ActualWeeklyFrequencyPrefix
        {
            get
            {
                return this.WeeklyFrequencyPrefix;
            }

            set
            {
                this.WeeklyFrequencyPrefix = value;
            }
        }

        /// <summary>
        /// Gets the Quarterly prefix
        /// </summary>
        string IFrequencyLanguageProvider.QuarterlyFrequencyPrefix
        {
            get
            {
                // Routed through the virtual property rather than the field, so an override of
                // ActualQuarterlyFrequencyPrefix also changes what the interface returns.
                return ActualQuarterlyFrequencyPrefix;
            }
        }

        /// <summary>
        /// Gets the Weekly prefix
        /// </summary>
        string IFrequencyLanguageProvider.WeeklyFrequencyPrefix
        {
            get
            {
                // Likewise reads the virtual weekly property, so overrides of
                // ActualWeeklyFrequencyPrefix apply here too.
                return ActualWeeklyFrequencyPrefix;
            }
        }
    }
}
