/*
 * Per-chart subtitle text settings with an orientation and a vertical alignment. The default
 * orientation is fixed at construction and served through GetDefaultValue, which also sets
 * TextMode's default to Custom. Any other name falls through to the base text properties.
 */
using ZallaRen.Analytics.Document;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class SubtitleProperties : TextProperties
    {
        private readonly Orientation m_defaultOrientation;
        private Orientation m_orientation;
        private VerticalAlignment m_verticalAlignment;

        /// <summary>
        /// Calls the base parameterless constructor implicitly, so no font or alignment is passed
        /// here.
        /// </summary>
        public SubtitleProperties(Orientation defaultOrientation)
        {
            m_defaultOrientation = defaultOrientation;
        }

        /// <summary>
        /// Passes a null alignment to the base, whereas MainTitleProperties passes Center.
        /// </summary>
        protected SubtitleProperties(Orientation defaultOrientation, FontProperties font)
            : base(font, null)
        {
            m_defaultOrientation = defaultOrientation;
        }

        [ManuscriptProperty("Orientation")]
        public Orientation Orientation
        {
            get { return m_orientation; }
            set { UpdateProperty(ref m_orientation, value); }
        }

        [ManuscriptProperty("Vertical alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment VerticalAlignment
        {
            get { return m_verticalAlignment; }
            set { UpdateProperty(ref m_verticalAlignment, value); }
        }

        /// <summary>
        /// Claims defaults for TextMode and Orientation before deferring, so these two answers take
        /// precedence over whatever the base would give.
        /// </summary>
        public override bool HasDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case "TextMode":
                case "Orientation":
                    return true;
            }

            return base.HasDefaultValue(propertyName);
        }

        public override object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case "TextMode":
                    return TextMode.Custom;

                case "Orientation":
                    return m_defaultOrientation;
            }

            return base.GetDefaultValue(propertyName);
        }
    }
}
