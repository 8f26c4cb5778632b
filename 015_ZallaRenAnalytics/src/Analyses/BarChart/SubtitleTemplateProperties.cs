/*
 * Template counterpart of SubtitleProperties, built on the generic text template with centred text
 * alignment in both constructors. It keeps the same orientation and vertical alignment fields and
 * the same default overrides. TextMode defaults to Custom, and Orientation defaults to the value
 * given at construction.
 */
using ZallaRen.Analytics.Document;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class SubtitleTemplateProperties : TextTemplateProperties<FontTemplateProperties>
    {
        private readonly Orientation m_defaultOrientation;
        private Orientation m_orientation;
        private VerticalAlignment m_verticalAlignment;

        public SubtitleTemplateProperties(Orientation defaultOrientation)
            : base(TextAlignment.Center)
        {
            m_defaultOrientation = defaultOrientation;
        }

        /// <summary>
        /// Takes the font before the orientation, the reverse of SubtitleProperties' protected
        /// constructor, so arguments must be ordered to suit each class.
        /// </summary>
        protected SubtitleTemplateProperties(FontTemplateProperties font, Orientation defaultOrientation)
            : base(font, TextAlignment.Center)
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

        /// <summary>
        /// For a template built with Orientation.Vertical, asking for "Orientation" returns
        /// Vertical; "VerticalAlignment" is not handled here and goes to the base.
        /// </summary>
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
