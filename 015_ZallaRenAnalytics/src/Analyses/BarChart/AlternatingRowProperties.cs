/*
 * Extends the alternating-row template with two pinning flags, UseCustomBackgroundColor and
 * UseCustomSeparatorColor. Both are plain booleans that start false and are written through the
 * inherited UpdateProperty helper.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    using ZallaRen.Analytics.Document;

    public class AlternatingRowProperties : AlternatingRowTemplateProperties
    {
        /// <summary>
        /// The index goes straight to the base constructor, which throws
        /// ArgumentOutOfRangeException for anything other than 0 or 1.
        /// </summary>
        public AlternatingRowProperties(int index)
            : base(index)
        {
        }

        private bool m_useCustomBackgroundColor;

        [ManuscriptProperty("Use custom background color.", IsPinning = true)]
        public bool UseCustomBackgroundColor
        {
            get
            {
                return m_useCustomBackgroundColor;
            }

            set
            {
                UpdateProperty(ref m_useCustomBackgroundColor, value);
            }
        }

        private bool m_useCustomSeparatorColor;

        [ManuscriptProperty("Use custom separator color.", IsPinning = true)]
        public bool UseCustomSeparatorColor
        {
            get
            {
                return m_useCustomSeparatorColor;
            }

            set
            {
                UpdateProperty(ref m_useCustomSeparatorColor, value);
            }
        }
    }
}
