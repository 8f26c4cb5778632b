/*
 * Settings for the graph area of a bar chart: an optional border, which border sides to draw,
 * header and footer visibility and colors, separator colors and widths, and two alternating-row
 * styles. Both nested parts are type parameters, so a caller can pick derived border and
 * alternating-row types. Unlike the column template's nested parts, these are settable, and each
 * replacement goes through UpdateProperty like the scalar values.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class GraphAreaTemplateProperties<TBorderProperties, TAlternatingRowProperties> : PropertyChangedBase
        where TBorderProperties : BorderTemplateProperties
        where TAlternatingRowProperties : AlternatingRowTemplateProperties
    {
        /// <summary>
        /// Nullable, so a graph area may have no border object at all, and code reading Border has
        /// to allow for null.
        /// </summary>
        private TBorderProperties? m_border;
        private GraphAreaBorderSide m_borderSides;
        private Color m_headerColor;
        private Color m_headerSeparatorColor;
        private double m_headerSeparatorWidth;
        private Color m_footerColor;
        private Color m_footerSeparatorColor;
        private double m_footerSeparatorWidth;
        private double m_rowSeparatorWidth;
        private bool m_showHeader;
        private bool m_showFooter;
        /// <summary>
        /// Neither alternating row is created in this class; each is assigned through the
        /// AlternatingRow1 and AlternatingRow2 setters.
        /// </summary>
        private TAlternatingRowProperties m_alternatingRow1;
        private TAlternatingRowProperties m_alternatingRow2;

        [ManuscriptNestedProperty, ActualProperty]
        public TBorderProperties? Border
        {
            get => m_border;
            set => UpdateProperty(ref m_border, value);
        }

        [ManuscriptProperty("Graph area border sides", Default = GraphAreaBorderSide.All)]
        public GraphAreaBorderSide BorderSides
        {
            get => m_borderSides;
            set => UpdateProperty(ref m_borderSides, value);
        }

        /// <summary>
        /// The visibility setters touch only their own flag, so hiding the header or footer leaves
        /// its color and separator values stored for when it is shown again.
        /// </summary>
        [ManuscriptProperty("Show header", Default = true)]
        public bool ShowHeader
        {
            get => m_showHeader;
            set => UpdateProperty(ref m_showHeader, value);
        }

        [ManuscriptProperty("Show footer", Default = true)]
        public bool ShowFooter
        {
            get => m_showFooter;
            set => UpdateProperty(ref m_showFooter, value);
        }

        /// <summary>
        /// Color defaults are written as strings, a color name here and an ARGB hex for the
        /// separators, while the property type is Color, so they must be converted from text when
        /// applied.
        /// </summary>
        [ManuscriptProperty("Header color", Default = "white")]
        public Color HeaderColor
        {
            get { return m_headerColor; }
            set { UpdateProperty(ref m_headerColor, value); }
        }

        [ManuscriptProperty("Header separator color", Default = "#FF7F7F7F")]
        public Color HeaderSeparatorColor
        {
            get { return m_headerSeparatorColor; }
            set { UpdateProperty(ref m_headerSeparatorColor, value); }
        }

        /// <summary>
        /// Width defaults are strings too, "1.0" here and for the footer and "0.0" for rows, unlike
        /// the numeric Default values in the column template.
        /// </summary>
        [ManuscriptProperty("Header separator width", Default = "1.0")]
        public double HeaderSeparatorWidth
        {
            get { return m_headerSeparatorWidth; }
            set { UpdateProperty(ref m_headerSeparatorWidth, value); }
        }

        [ManuscriptProperty("Footer color", Default = "white")]
        public Color FooterColor
        {
            get { return m_footerColor; }
            set { UpdateProperty(ref m_footerColor, value); }
        }

        [ManuscriptProperty("Footer separator color", Default = "#FF7F7F7F")]
        public Color FooterSeparatorColor
        {
            get { return m_footerSeparatorColor; }
            set { UpdateProperty(ref m_footerSeparatorColor, value); }
        }

        [ManuscriptProperty("Footer separator width", Default = "1.0")]
        public double FooterSeparatorWidth
        {
            get { return m_footerSeparatorWidth; }
            set { UpdateProperty(ref m_footerSeparatorWidth, value); }
        }

        [ManuscriptProperty("Row separator width", Default = "0.0")]
        public double RowSeparatorWidth
        {
            get { return m_rowSeparatorWidth; }
            set { UpdateProperty(ref m_rowSeparatorWidth, value); }
        }

        [ManuscriptNestedProperty, ActualProperty]
        public TAlternatingRowProperties AlternatingRow1
        {
            get => m_alternatingRow1;
            set => UpdateProperty(ref m_alternatingRow1, value);
        }

        [ManuscriptNestedProperty, ActualProperty]
        public TAlternatingRowProperties AlternatingRow2
        {
            get => m_alternatingRow2;
            set => UpdateProperty(ref m_alternatingRow2, value);
        }
    }

}
