/*
 * Defines the graph area settings of a bar chart as a generic base, so derived classes choose
 * concrete border and alternating-row types within the BorderTemplateProperties and
 * AlternatingRowTemplateProperties constraints. It stores three nested objects, the border and two
 * alternating rows, each marked ManuscriptNestedProperty and ActualProperty. Alongside them are
 * scalar settings for border sides, header and footer visibility, colors and separator widths.
 * Every setter passes its field by reference to UpdateProperty from PropertyChangedBase.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    using System.Windows.Media;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;

    /// <summary>
    /// No constructor is declared, so Border, AlternatingRow1 and AlternatingRow2 are null on a new
    /// instance until assigned. Code that reads them must expect that.
    /// </summary>
    public class GraphAreaTemplateProperties<TBorderProperties, TAlternatingRowProperties> : PropertyChangedBase
        where TBorderProperties : BorderTemplateProperties
        where TAlternatingRowProperties : AlternatingRowTemplateProperties
    {
        #region property variables

        /// <summary>
        /// Because this field is typed by the generic parameter, GraphAreaProperties gets
        /// BorderProperties back from Border without a cast.
        /// </summary>
        private TBorderProperties m_border;

        private GraphAreaBorderSide m_borderSides;

        private Color m_headerColor;
        private Color m_headerSeparatorColor;
        private double m_headerSeparatorWidth;

        private Color m_footerColor;
        private Color m_footerSeparatorColor;
        private double m_footerSeparatorWidth;

        private double m_rowSeparatorWidth;

        /// <summary>
        /// Both booleans start false on construction, even though their attributes declare a
        /// default of true.
        /// </summary>
        private bool m_showHeader;
        private bool m_showFooter;


        private TAlternatingRowProperties m_alternatingRow1;
        private TAlternatingRowProperties m_alternatingRow2;

        #endregion

        #region graph area properties

        [ManuscriptNestedProperty]
        [ActualProperty]
        public TBorderProperties Border
        {
            get { return this.m_border; }
            set { this.UpdateProperty(ref this.m_border, value); }
        }

        [ManuscriptProperty("Graph area border sides", Default = GraphAreaBorderSide.All)]
        public GraphAreaBorderSide BorderSides
        {
            get { return this.m_borderSides; }
            set { this.UpdateProperty(ref this.m_borderSides, value); }
        }

        [ManuscriptProperty("Show header", Default = true)]
        public bool ShowHeader
        {
            get { return this.m_showHeader; }
            set { this.UpdateProperty(ref this.m_showHeader, value); }
        }

        [ManuscriptProperty("Show footer", Default = true)]
        public bool ShowFooter
        {
            get { return this.m_showFooter; }
            set { this.UpdateProperty(ref this.m_showFooter, value); }
        }

        [ManuscriptProperty("Header color", Default = "white")]
        public Color HeaderColor
        {
            get { return this.m_headerColor; }
            set { this.UpdateProperty(ref this.m_headerColor, value); }
        }

        /// <summary>
        /// The header and footer share the same defaults: a white color and #FF7F7F7F separators of
        /// width 1.0. The numeric defaults here are written as strings, unlike the plain doubles in
        /// the glyph properties.
        /// </summary>
        [ManuscriptProperty("Header separator color", Default = "#FF7F7F7F")]
        public Color HeaderSeparatorColor
        {
            get { return this.m_headerSeparatorColor; }
            set { this.UpdateProperty(ref this.m_headerSeparatorColor, value); }
        }

        [ManuscriptProperty("Header separator width", Default = "1.0")]
        public double HeaderSeparatorWidth
        {
            get { return this.m_headerSeparatorWidth; }
            set { this.UpdateProperty(ref this.m_headerSeparatorWidth, value); }
        }

        [ManuscriptProperty("Footer color", Default = "white")]
        public Color FooterColor
        {
            get { return this.m_footerColor; }
            set { this.UpdateProperty(ref this.m_footerColor, value); }
        }

        [ManuscriptProperty("Footer separator color", Default = "#FF7F7F7F")]
        public Color FooterSeparatorColor
        {
            get { return this.m_footerSeparatorColor; }
            set { this.UpdateProperty(ref this.m_footerSeparatorColor, value); }
        }

        [ManuscriptProperty("Footer separator width", Default = "1.0")]
        public double FooterSeparatorWidth
        {
            get { return this.m_footerSeparatorWidth; }
            set { this.UpdateProperty(ref this.m_footerSeparatorWidth, value); }
        }

        /// <summary>
        /// The row separator defaults to 0.0, so its default width is zero, in contrast to 1.0 for
        /// the header and footer separators.
        /// </summary>
        [ManuscriptProperty("Row separator width", Default = "0.0")]
        public double RowSeparatorWidth
        {
            get { return this.m_rowSeparatorWidth; }
            set { this.UpdateProperty(ref this.m_rowSeparatorWidth, value); }
        }

        [ManuscriptNestedProperty]
        [ActualProperty]
        public TAlternatingRowProperties AlternatingRow1
        {
            get { return this.m_alternatingRow1; }
            set { this.UpdateProperty(ref this.m_alternatingRow1, value); }
        }

        /// <summary>
        /// The second alternating row has the same type and attributes as the first. The two are
        /// stored in separate fields and set independently.
        /// </summary>
        [ManuscriptNestedProperty]
        [ActualProperty]
        public TAlternatingRowProperties AlternatingRow2
        {
            get { return this.m_alternatingRow2; }
            set { this.UpdateProperty(ref this.m_alternatingRow2, value); }
        }

        #endregion graph area properties
    }
}
