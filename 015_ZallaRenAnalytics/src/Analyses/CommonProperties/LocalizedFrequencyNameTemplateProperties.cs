/*
 * Supplies the quarterly and weekly date prefixes, such as the "Q" in Q1, as editable
 * ManuscriptProperty values whose setters go through UpdateProperty. Each stored prefix is wrapped
 * by a virtual Actual* property. The explicit IFrequencyLanguageProvider members read those
 * wrappers rather than the stored values, so a subclass that overrides a wrapper changes what
 * interface callers see.
 */
using ZallaRen.Common.Utilities;
namespace ZallaRen.Analytics.Analyses.CommonProperties
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;

    [ManuscriptGenerator]
    public class LocalizedFrequencyNameTemplateProperties : 
        PropertyChangedBase, 
        IFrequencyLanguageProvider
    {
        /// <summary>
        /// The fields start at the saved defaults "Q" and "W", so a new instance
        /// matches the saved default until set.
        /// </summary>
        private string m_quarterlyFrequencyPrefix = "Q";

        [ManuscriptProperty("The prefix to use when desplaying dates representing quarterly frequency, for example Q1", Default = "Q")]
        public string QuarterlyFrequencyPrefix
        {
            get => m_quarterlyFrequencyPrefix;
            set => this.UpdateProperty(ref m_quarterlyFrequencyPrefix, value);
        }

        private string m_weeklyFrequencyPrefix = "W";

        [ManuscriptProperty("The prefix to use when desplaying dates representing quarterly frequency, for example W1", Default = "W")]
        public string WeeklyFrequencyPrefix
        {
            get => m_weeklyFrequencyPrefix;
            set => this.UpdateProperty(ref m_weeklyFrequencyPrefix, value);
        }

        /// <summary>
        /// Virtual pass-through whose get and set both forward to QuarterlyFrequencyPrefix, so an
        /// override can change the prefix that reaches IFrequencyLanguageProvider.
        /// </summary>
        public virtual string ActualQuarterlyFrequencyPrefix
        {
            get => QuarterlyFrequencyPrefix; 
            set => QuarterlyFrequencyPrefix = value;
        }

        public virtual string ActualWeeklyFrequencyPrefix
        {
            get => WeeklyFrequencyPrefix;
            set => WeeklyFrequencyPrefix = value;
        }

        /// <summary>
        /// The explicit interface members are get-only and read the Actual* wrappers, not the
        /// stored properties.
        /// </summary>
        string IFrequencyLanguageProvider.QuarterlyFrequencyPrefix
        {
            get => ActualQuarterlyFrequencyPrefix;
        }

        string IFrequencyLanguageProvider.WeeklyFrequencyPrefix
        {
            get => ActualWeeklyFrequencyPrefix;
        }
    }
}
