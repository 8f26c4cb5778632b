/*
 * Holds the look of a time chart axis annotation line: its color, width and dash style. Each of
 * these is paired with a string source property that names it as a variable target. Every setter
 * passes its backing field by reference, with the property name, to the inherited UpdateProperty.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using System;
using ZallaRen.Utilities;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    [ManuscriptGenerator]
    public class TemplateAxisAnnotationProperties : PropertyChangedBase
    {
        [ManuscriptProperty("Ornament color", Default = "LightBlue")]
        public Color Color
        {
            get { return m_color; }
            set
            {
                UpdateProperty(ref m_color, value, nameof(Color));
            }
        }

        /// <summary>
        /// The Default of 1.0 matches the m_lineWidth initializer of 1.
        /// </summary>
        [ManuscriptProperty("Line width", Default = 1.0)]
        public Double LineWidth
        {
            get { return m_lineWidth; }
            set
            {
                UpdateProperty(ref m_lineWidth, value, nameof(LineWidth));
            }
        }

        
        /// <summary>
        /// m_lineDashStyle has no initializer, so a new object starts at the enum's zero value.
        /// </summary>
        [ManuscriptProperty("Line dash style", Default = LineDashStyle.Solid)]
        public LineDashStyle LineDashStyle
        {
            get { return m_lineDashStyle; }
            set
            {
                UpdateProperty(ref m_lineDashStyle, value, nameof(LineDashStyle));
            }
        }

        /// <summary>
        /// VariableTargets gives "Color" as a plain string, so a rename of Color must be copied
        /// here by hand, and the same holds for the two sources below.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Color" })]
        public string ColorSource
        {
            get { return m_colorSource; }
            set
            {
                UpdateProperty(ref m_colorSource, value, nameof(ColorSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineWidth" })]
        public string LineWidthSource
        {
            get { return m_lineWidthSource; }
            set
            {
                UpdateProperty(ref m_lineWidthSource, value, nameof(LineWidthSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineDashStyle" })]
        public string LineDashStyleSource
        {
            get { return m_lineDashStyleSource; }
            set
            {
                UpdateProperty(ref m_lineDashStyleSource, value, nameof(LineDashStyleSource));
            }
        }

        /// <summary>
        /// LightBlue here agrees with the attribute Default on Color.
        /// </summary>
        private Color m_color = Colors.LightBlue;
        private Double m_lineWidth = 1;
        private LineDashStyle m_lineDashStyle;
        private string m_colorSource;
        private string m_lineWidthSource;
        private string m_lineDashStyleSource;
    }
}
