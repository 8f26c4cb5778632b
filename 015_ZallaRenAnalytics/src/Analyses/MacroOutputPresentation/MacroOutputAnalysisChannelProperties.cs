/*
 * Holds per-channel settings for presenting macro output: a description, a flag marking a channel
 * as a result, and a free-form Meta string, each stored through UpdateProperty.
 * MacroOutputAnalysisProperties carries no analysis-level settings.
 */
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.MacroOutputPresentation
{
    public class MacroOutputAnalysisChannelProperties : PropertyChangedBase
    {
        private string m_description;
        private bool m_isResult;
        private string m_meta;

        [ManuscriptProperty("Description", Default = "")]
        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }


        /// <summary>
        /// IsResult starts false, matching its declared default.
        /// </summary>
        [ManuscriptProperty("IsResult", Default = false)]
        public bool IsResult
        {
            get { return m_isResult; }
            set { UpdateProperty(ref m_isResult, value); }
        }

        [ManuscriptProperty("Meta", Default = null)]
        public string Meta
        {
            get { return m_meta; }
            set { UpdateProperty(ref m_meta, value); }
        }

    }

    public class MacroOutputAnalysisProperties : PropertyChangedBase
    {

    }
}
