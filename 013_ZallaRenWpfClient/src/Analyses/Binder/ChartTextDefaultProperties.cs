/*
 * Extends the chart-text template settings with four boolean flags named after the template's
 * width, height, distance and position values. Each flag is stored through UpdateProperty.
 */
#nullable enable

using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class ChartTextDefaultProperties : ChartTextTemplateProperties
    {
        private bool m_useCustomWidth;
        private bool m_useCustomHeight;
        private bool m_useCustomDistance;
        private bool m_useCustomPosition;

        /// <summary>
        /// Each flag starts false, matching its attribute Default, and all four carry IsPinning =
        /// true. The same width, height and distance labels appear on the chart-text flags of
        /// PageDefaultProperties.
        /// </summary>
        [ManuscriptProperty("Use custom width", Default = false, IsPinning = true)]
        public bool UseCustomWidth
        {
            get => m_useCustomWidth;
            set => UpdateProperty(ref m_useCustomWidth, value);
        }

        [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
        public bool UseCustomHeight
        {
            get => m_useCustomHeight;
            set => UpdateProperty(ref m_useCustomHeight, value);
        }

        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomDistance
        {
            get => m_useCustomDistance;
            set => UpdateProperty(ref m_useCustomDistance, value);
        }

        [ManuscriptProperty("Use custom position", Default = false, IsPinning = true)]
        public bool UseCustomPosition
        {
            get => m_useCustomPosition;
            set => UpdateProperty(ref m_useCustomPosition, value);
        }
    }
}
