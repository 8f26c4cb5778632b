/*
 * Per-channel cross-section flags: an obsolete IsIncluded and an IsNew marker.
 */
namespace ZallaRen.Analytics.Analyses.CrossSection
{
    using System;

    using ZallaRen.Analytics.Document;

    public class CrossSectionChannelProperties : ListChannelBase
    {
        private bool m_isIncluded = true;

        /// <summary>
        /// Inclusion is now recorded per operation, in CrossSectionSeriesDefinition.IsIncluded
        /// inside CrossSectionOperation.Channels. This property is kept but marked Obsolete.
        /// </summary>
        [Obsolete("Obsolete as of ca mid 2014, the IsIncluded is set per operation now")]
        [ManuscriptProperty("Include in cross section", Default = true)]
        public bool IsIncluded
        {
            get => m_isIncluded;
            set => this.UpdateProperty(ref m_isIncluded, value);
        }

        private bool m_isNew;

        [ManuscriptProperty("Series is new", Default = true)]
        public bool IsNew
        {
            get => m_isNew;
            set => this.UpdateProperty(ref m_isNew, value);
        }
    }
}
