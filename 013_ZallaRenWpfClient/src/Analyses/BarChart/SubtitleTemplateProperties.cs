/*
 * Template version of the subtitle settings. It carries an orientation and a vertical alignment
 * over a FontTemplateProperties font and, unlike SubtitleProperties, gives TextAlignment a dynamic
 * default of Center. The orientation default comes from the constructor and is served by
 * GetDefaultValue, which also makes TextMode default to Custom.
 */
using ZallaRen.Analytics.Document;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class SubtitleTemplateProperties : TextTemplateProperties<FontTemplateProperties>
    {
        private readonly Orientation m_defaultOrientation;
        private Orientation m_orientation;
        private VerticalAlignment m_verticalAlignment;
        
        public SubtitleTemplateProperties(Orientation defaultOrientation) : base(TextAlignment.Center)
        {
            m_defaultOrientation = defaultOrientation;
        }

        /// <summary>
        /// Takes the font first and the orientation second, the reverse of the order
        /// SubtitleProperties uses.
        /// </summary>
        protected SubtitleTemplateProperties(FontTemplateProperties font, Orientation defaultOrientation) : base(font, TextAlignment.Center)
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
        /// Returning true for TextMode and Orientation pairs with the switch in GetDefaultValue.
        /// TextAlignment reaches the base, which answers true because both constructors pass
        /// Center.
        /// </summary>
        public override bool HasDefaultValue(string propertyName)
        {
            if (propertyName == nameof(TextMode) || propertyName == nameof(Orientation))
            {
                return true;
            }

            return base.HasDefaultValue(propertyName);
        }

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
    }
}
