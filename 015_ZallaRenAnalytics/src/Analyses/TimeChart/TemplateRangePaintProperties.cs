/*
 * Holds the one color used to paint a range on a time chart. It starts as black at alpha 64 (hex
 * 40, about 25% opacity), the "#40000000" default, and the setter notifies listeners through
 * UpdateProperty.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;


namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class TemplateRangePaintProperties : PropertyChangedBase
    {
        private Color m_color = 
            Color.FromArgb(64, 0, 0, 0);

        [ManuscriptProperty("Range paint color", Default = "#40000000")]
        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                UpdateProperty(ref m_color, value, "Color");
            }
        }
    }
}
