/*
 * Implements ISeriesProperties as a channel entry. The input channel id is a manuscript property
 * whose attribute default is an empty string. The Series, the input error flag and the error text
 * are presentation properties. Each setter goes through UpdateProperty.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class UnusedSeriesProperties : ChannelPropertiesBase, ISeriesProperties
    {
        private string m_inputChannelId;
        /// <summary>
        /// The attribute declares an empty default, but the backing field itself stays null until
        /// something assigns it.
        /// </summary>
        [ManuscriptProperty("Input channel id", Default = "")]
        public string InputChannelId
        {
            get => m_inputChannelId;
            set => UpdateProperty(ref m_inputChannelId, value);
        }

        private Series m_series;
        /// <summary>
        /// Carries a presentation attribute, unlike InputChannelId, which carries a manuscript
        /// attribute.
        /// </summary>
        [PresentationProperty]
        public Series Series
        {
            get => m_series;
            set => UpdateProperty(ref m_series, value);
        }

        private bool m_hasInputError;
        [PresentationProperty]
        public bool HasInputError
        {
            get => m_hasInputError;
            set => UpdateProperty(ref m_hasInputError, value);
        }

        private string m_errorText;
        [PresentationProperty]
        public string ErrorText
        {
            get => m_errorText;
            set => UpdateProperty(ref m_errorText, value);
        }
    }
}
