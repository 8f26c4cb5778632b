using ZallaRen;
using ZallaRen.Analytics.Analyses.Statistics2;
using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Statistics View Channel Properties Class
    /// </summary>
    public sealed class Statistics2ChannelViewProperties : Statistics2ChannelProperties, IStandardChannelView
    {
        /// <summary>
        /// Backing field for Description. It is written only through UpdateProperty so that
        /// bindings to the channel list are notified.
        /// </summary>
        private string m_description;

        private bool m_hasInputError;

        private string m_frequency;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string AnalysisChannelId { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return this.m_description; }
            // UpdateProperty raises the change notification under the literal "Description". If
            // the property is renamed, this string must be changed with it, or the bound view will
            // stop refreshing.
            set { this.UpdateProperty(ref this.m_description, value, "Description"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has input error.
        /// </summary>
        /// <value><c>true</c> if this instance has input error; otherwise, <c>false</c>.</value>
        public bool HasInputError
        {
            // Only this stored flag is returned. Nothing in this class sets it, so whoever sets
            // Description or Frequency must also keep this flag up to date.
            get { return this.m_hasInputError; }
            set { this.UpdateProperty(ref this.m_hasInputError, value, "HasInputError"); }
        }

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        [MetaProperty("Frequency")]
        public string Frequency
        {
            get { return this.m_frequency; }
            set { this.UpdateProperty(ref this.m_frequency, value, "Frequency"); }
        }
    }
}
