/*
 * Holds the per-channel settings for publishing a calculated series: descriptive text fields, a
 * class, unit and currency, two flags for taking frequency or currency from the target, and
 * whether the series is published. Publishing state also drives the derived EditText label, so the
 * IsPublished setter raises a second change notice for it. MyCalculatedSeriesProperties declares
 * no analysis-level settings.
 */
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.MyCalculatedSeries
{
    public class MyCalculatedSeriesChannelProperties : ListChannelBase
    {
        private bool m_isPublished;
        /// <summary>
        /// The string fields start at the same values their attributes declare as defaults, empty
        /// text or "stock" for Class, so a new instance holds no null in them until a caller
        /// assigns one.
        /// </summary>
        private string m_seriesDescription = string.Empty;
        private string m_region = string.Empty;
        private string m_category = string.Empty;
        private string m_channelName = string.Empty;
        private string m_class = "stock";
        private string m_unit = string.Empty;
        private string m_comment = string.Empty;
        private string m_currency = string.Empty; 
        
        private bool m_useTargetFrequency;
        private bool m_useTargetCurrency;

        public MyCalculatedSeriesChannelProperties()
        {
            // Clears the LoadPropertiesFromList flag inherited from ListChannelBase; no other
            // channel class in these files changes it.
            LoadPropertiesFromList = false;
        }

        [ManuscriptProperty("Is published", Default = false)]
        public bool IsPublished
        {
            get { return m_isPublished; }
            set
            {
                // EditText is announced only when UpdateProperty returns true, so a switch from
                // false to true also tells bindings that the label moved from "Add" to "Edit".
                if (UpdateProperty(ref m_isPublished, value))
                {
                    OnPropertyChanged("EditText");
                }
            }
        }

        /// <summary>
        /// Computed from m_isPublished on every read and carries no Manuscript attribute, so it has
        /// no stored value of its own.
        /// </summary>
        public string EditText
        {
            get
            {
                return !m_isPublished ? "Add" : "Edit";
            }
        }


        [ManuscriptProperty("Channel name", Default = "")]
        public string ChannelName
        {
            get { return m_channelName; }
            set { UpdateProperty(ref m_channelName, value); }
        }

        [ManuscriptProperty("SeriesDescription", Default = "")]
        public string SeriesDescription
        {
            get { return m_seriesDescription; }
            set { UpdateProperty(ref m_seriesDescription, value); }
        }

        [ManuscriptProperty("Region", Default = "")]
        public string Region
        {
            get { return m_region; }
            set { UpdateProperty(ref m_region, value); }
        }

        [ManuscriptProperty("Category", Default = "")]
        public string Category
        {
            get { return m_category; }
            set { UpdateProperty(ref m_category, value); }
        }

        [ManuscriptProperty("Class", Default = "stock")]
        public string Class
        {
            get { return m_class; }
            set { UpdateProperty(ref m_class, value); }
        }

        [ManuscriptProperty("Unit", Default = "")]
        public string Unit
        {
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value); }
        }

        [ManuscriptProperty("Comment", Default = "")]
        public string Comment
        {
            get { return m_comment; }
            set { UpdateProperty(ref m_comment, value); }
        }

        [ManuscriptProperty("Currency", Default = "")]
        public string Currency
        {
            get { return m_currency; }
            set { UpdateProperty(ref m_currency, value); }
        }

        [ManuscriptProperty("Use the frequency of the target", Default = false)]
        public bool UseTargetFrequency
        {
            get { return m_useTargetFrequency; }
            set { UpdateProperty(ref m_useTargetFrequency, value); }
        }

        [ManuscriptProperty("Use the currency of the target", Default = false)]
        public bool UseTargetCurrency
        {
            get { return m_useTargetCurrency; }
            set { UpdateProperty(ref m_useTargetCurrency, value); }
        }
    }




    public class MyCalculatedSeriesProperties : PropertyChangedBase
    {

    }
}
