/*
 * Subtitle text settings that add an orientation and a vertical alignment to the inherited text
 * properties, with pinning flags that mark whether custom values are used. The orientation default
 * is not fixed in an attribute. Each instance receives it in its constructor, and GetDefaultValue
 * returns it on request. The same override also makes TextMode default to Custom.
 */
using ZallaRen.Analytics.Document;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class SubtitleProperties : TextProperties
    {
        /// <summary>
        /// Readonly; set once by either constructor and read back only by GetDefaultValue for
        /// Orientation.
        /// </summary>
        private readonly Orientation m_defaultOrientation;        
        private Orientation m_orientation;
        private VerticalAlignment m_verticalAlignment;
        private bool m_useCustomOrientation;
        private bool m_useCustomVerticalAlignment;

        /// <summary>
        /// Chains to the parameterless TextProperties constructor, which creates a fresh
        /// FontProperties and passes no alignment default, so TextAlignment has no dynamic default
        /// here.
        /// </summary>
        public SubtitleProperties(Orientation defaultOrientation)
        {
            m_defaultOrientation = defaultOrientation;
        }

        protected SubtitleProperties(Orientation defaultOrientation, FontProperties font) : base(font, null)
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
        /// TextMode and Orientation always report a dynamic default. Every other name, including
        /// TextAlignment, is decided by the base.
        /// </summary>
        public override bool HasDefaultValue(string propertyName)
        {
            if (propertyName == nameof(TextMode) || propertyName == nameof(Orientation))
            {
                return true;
            }

            return base.HasDefaultValue(propertyName);
        }

        /// <summary>
        /// Example: an instance built with Orientation.Vertical returns Vertical for Orientation
        /// and Custom for TextMode. Any other name falls to the base, which throws for names it has
        /// no default for.
        /// </summary>
        public override object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(TextMode):
                    return TextMode.Custom;
                case nameof(Orientation):
                    return m_defaultOrientation;
                default:
                    return base.GetDefaultValue(propertyName);
            }
        }

        [ManuscriptProperty("Use custom orientation", Default = false, IsPinning = true)]
        public bool UseCustomOrientation
        {
            get { return m_useCustomOrientation; }
            set { UpdateProperty(ref m_useCustomOrientation, value); }
        }

        [ManuscriptProperty("Use custom vertical alignment", Default = false, IsPinning = true)]
        public bool UseCustomVerticalAlignment
        {
            get { return m_useCustomVerticalAlignment; }
            set { UpdateProperty(ref m_useCustomVerticalAlignment, value); }
        }
    }
}
