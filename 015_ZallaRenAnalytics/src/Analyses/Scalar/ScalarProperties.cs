/*
 * Gathers the settings of a whole scalar analysis: its operations, labels, groups and title
 * components as nested objects, plus grouping options, the analysis name and whether new series
 * join automatically. The nested objects are built by initializers and exposed read-only, so they
 * exist before any setting is read and are never swapped out; only their contents change.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarProperties : PropertyChangedBase
    {
        private bool m_includeNewSeriesAutomatically;

        private bool m_useGroups;

        private int m_channelsPerGroup;

        private ScalarGroupOption m_channelGroupType;

        private string m_scalarAnalysisName;

        [ManuscriptNestedProperty]
        public ScalarOperations Operations { get; } = new ScalarOperations();

        [ManuscriptNestedProperty]
        public ScalarLabels LabelCollection { get; } = new ScalarLabels();

        [ManuscriptNestedProperty]
        public ScalarGroups GroupCollection { get; } = new ScalarGroups();

        [ManuscriptNestedProperty]
        public ScalarTitleComponents TitleComponents { get; } = new ScalarTitleComponents();

        [ManuscriptProperty("Kind of grouping to perform", Default = ScalarGroupOption.OneSeries)]
        public ScalarGroupOption ChannelGroupType
        {
            get
            {
                return m_channelGroupType;
            }

            set
            {
                UpdateProperty(ref m_channelGroupType, value);
            }
        }

        /// <summary>
        /// UseGroups and ChannelsPerGroup both carry DirectsOtherProperties = true, as no other
        /// setting in this class does.
        /// </summary>
        [ManuscriptProperty("Flag to turn on/off groups", Default = false, DirectsOtherProperties = true)]
        public bool UseGroups
        {
            get
            {
                return m_useGroups;
            }

            set
            {
                UpdateProperty(ref m_useGroups, value);
            }
        }

        /// <summary>
        /// Only the declared default of 2 is given here; the setter accepts any int, zero and
        /// negative counts included, without a check.
        /// </summary>
        [ManuscriptProperty("Number of channels per group", Default = 2, DirectsOtherProperties = true)]
        public int ChannelsPerGroup
        {
            get
            {
                return m_channelsPerGroup;
            }

            set
            {
                UpdateProperty(ref m_channelsPerGroup, value);
            }
        }

        /// <summary>
        /// The declared default name is "scalar"; the setter stores whatever string it receives,
        /// null included.
        /// </summary>
        [ManuscriptProperty("Scalar analysis name", Default = "scalar")]
        public string ScalarAnalysisName
        {
            get
            {
                return m_scalarAnalysisName;
            }

            set
            {
                UpdateProperty(ref m_scalarAnalysisName, value);
            }
        }

        [ManuscriptProperty("Include new series automatically", Default = true)]
        public bool IncludeNewSeriesAutomatically
        {
            get
            {
                return m_includeNewSeriesAutomatically;
            }

            set
            {
                UpdateProperty(ref m_includeNewSeriesAutomatically, value);
            }
        }
    }
}
