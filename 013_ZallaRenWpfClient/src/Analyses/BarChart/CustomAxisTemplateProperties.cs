/*
 * Axis template for column settings that adds five pinning booleans, each defaulting to false, for
 * axis location, tick mode, tick mark color, minor tick marks and grid lines.
 * CustomColumnTemplateProperties uses it as its axis type; everything else comes from
 * AxisTemplateProperties<GridLineTemplateProperties>.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class CustomAxisTemplateProperties : AxisTemplateProperties<GridLineTemplateProperties>
    {
        private bool m_useCustomAxisLocation;
        private bool m_useCustomTickMode;
        private bool m_useCustomTickMarkColor;
        private bool m_useCustomMinorTickMarks;
        private bool m_useCustomGridLines;

        [ManuscriptProperty("Use custom axis location", Default = false, IsPinning = true)]
        public bool UseCustomAxisLocation
        {
            get { return m_useCustomAxisLocation; }
            set { UpdateProperty(ref m_useCustomAxisLocation, value); }
        }

        [ManuscriptProperty("Use custom grid lines", Default = false, IsPinning = true)]
        public bool UseCustomGridLines
        {
            get { return m_useCustomGridLines; }
            set { UpdateProperty(ref m_useCustomGridLines, value); }
        }

        [ManuscriptProperty("Use custom minor tick marks", Default = false, IsPinning = true)]
        public bool UseCustomMinorTickMarks
        {
            get { return m_useCustomMinorTickMarks; }
            set { UpdateProperty(ref m_useCustomMinorTickMarks, value); }
        }

        [ManuscriptProperty("Use custom tick mark color", Default = false, IsPinning = true)]
        public bool UseCustomTickMarkColor
        {
            get { return m_useCustomTickMarkColor; }
            set { UpdateProperty(ref m_useCustomTickMarkColor, value); }
        }

        [ManuscriptProperty("Use custom tick mode", Default = false, IsPinning = true)]
        public bool UseCustomTickMode
        {
            get { return m_useCustomTickMode; }
            set { UpdateProperty(ref m_useCustomTickMode, value); }
        }

        /// <summary>
        /// The parameterless constructor meets the new() constraint on the axis type parameter of
        /// ColumnTemplateProperties, whose public constructor creates the axis itself.
        /// </summary>
        public CustomAxisTemplateProperties() { }

        /// <summary>
        /// Passes a supplied FontProperties on to the base axis constructor.
        /// </summary>
        protected CustomAxisTemplateProperties(FontProperties font) : base(font) { }
    }
}
