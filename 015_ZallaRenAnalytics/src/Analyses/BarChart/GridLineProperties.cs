/*
 * Adds two boolean flags to the inherited grid line settings, each declared with Default = false
 * and IsPinning = true.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class GridLineProperties : GridLineTemplateProperties
    {
        private bool m_useCustomStyle;
        private bool m_useCustomColor;

        /// <summary>
        /// Only stored here; nothing in this class reads either flag.
        /// </summary>
        [ManuscriptProperty("Use custom style", Default = false, IsPinning = true)]
        public bool UseCustomStyle
        {
            get { return m_useCustomStyle; }
            set { UpdateProperty(ref m_useCustomStyle, value); }
        }

        [ManuscriptProperty("Use custom color", Default = false, IsPinning = true)]
        public bool UseCustomColor
        {
            get { return m_useCustomColor; }
            set { UpdateProperty(ref m_useCustomColor, value); }
        }
    }
}
