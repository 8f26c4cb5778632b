/*
 * Holds the settings for a bar chart's graph area: a nested border object, the border sides to
 * draw, header and footer visibility, their colors and separator widths, a row separator width and
 * two alternating-row objects. Every value and flag setter goes through UpdateProperty and every
 * source-name setter through SetProperty, both reached from PropertyChangedBase. Each flat setting
 * comes as a triple: the value, a UseCustom flag marked IsPinning, and a Source string marked
 * IsSource whose VariableTargets names the value it feeds. The other partial of this class loads,
 * copies and resolves these same properties by their string names, so a rename here has to be
 * matched there.
 */
using System;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    [CLSCompliant(false)]
    public partial class GraphAreaProperties : PropertyChangedBase
    {
        /// <summary>
        /// Nested border settings. When loading, an existing object is filled in place; otherwise a
        /// record factory is asked for one, and the property stays null if the factory returns
        /// null.
        /// </summary>
        Analyses.Common.BorderProperties m_border;
        GraphAreaBorderSide m_borderSides;
        /// <summary>
        /// The colors and widths start as default(Color) and 0.0 as plain fields. The attribute
        /// defaults only appear after a load runs its fallback, so a freshly constructed object
        /// does not yet carry them.
        /// </summary>
        Color m_headerColor;
        Color m_headerSeparatorColor;
        double m_headerSeparatorWidth;
        Color m_footerColor;
        Color m_footerSeparatorColor;
        double m_footerSeparatorWidth;
        /// <summary>
        /// This width loads as 0.0 when nothing is stored. The header and footer separator widths
        /// load as 1.0 instead.
        /// </summary>
        double m_rowSeparatorWidth;
        /// <summary>
        /// Both are false as fields, but a load with no stored value and no IPropertyDefault entry
        /// sets them to true.
        /// </summary>
        bool m_showHeader;
        bool m_showFooter;
        /// <summary>
        /// Two distinct nested objects of one type. They are copied, loaded and variable-resolved
        /// under their own keys, AlternatingRow1 and AlternatingRow2.
        /// </summary>
        AlternatingRowProperties m_alternatingRow1;
        AlternatingRowProperties m_alternatingRow2;

        /// <summary>
        /// Marked nested. Copying from another instance requires this to be non-null on the source,
        /// and variable resolution recurses into the store entry keyed "Border" before any Source
        /// is handled.
        /// </summary>
        [ManuscriptNestedProperty, ActualProperty]
        public Analyses.Common.BorderProperties Border
        {
            get { return m_border; }
            set { UpdateProperty(ref m_border, value); }
        }
        /// <summary>
        /// The load routine falls back to its own literal copy of each Default here when the store
        /// and any IPropertyDefault are silent. Both places currently hold the same value,
        /// GraphAreaBorderSide.All in this case.
        /// </summary>
        [ManuscriptProperty("Graph area border sides", Default = GraphAreaBorderSide.All)]
        public GraphAreaBorderSide BorderSides
        {
            get { return m_borderSides; }
            set { UpdateProperty(ref m_borderSides, value); }
        }
        [ManuscriptProperty("Show header", Default = true)]
        public bool ShowHeader
        {
            get { return m_showHeader; }
            set { UpdateProperty(ref m_showHeader, value); }
        }
        [ManuscriptProperty("Show footer", Default = true)]
        public bool ShowFooter
        {
            get { return m_showFooter; }
            set { UpdateProperty(ref m_showFooter, value); }
        }
        /// <summary>
        /// Color defaults are written as strings. On load, "white" is passed through the converter
        /// to obtain a Color each time the fallback is reached.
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
        /// Width defaults are strings as well. "1.0" becomes the double 1.0 through the converter
        /// at load time.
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
        public AlternatingRowProperties AlternatingRow1
        {
            get { return m_alternatingRow1; }
            set { UpdateProperty(ref m_alternatingRow1, value); }
        }
        [ManuscriptNestedProperty, ActualProperty]
        public AlternatingRowProperties AlternatingRow2
        {
            get { return m_alternatingRow2; }
            set { UpdateProperty(ref m_alternatingRow2, value); }
        }

        /// <summary>
        /// There is one pinning flag per flat setting, ten in all. Each is false as a field, and
        /// when nothing is stored and no IPropertyDefault value exists it loads to whatever the
        /// converter creates for bool.
        /// </summary>
        bool m_useCustomBorderSides;
        bool m_useCustomShowHeader;
        bool m_useCustomShowFooter;
        bool m_useCustomHeaderColor;
        bool m_useCustomHeaderSeparatorColor;
        bool m_useCustomHeaderSeparatorWidth;
        bool m_useCustomFooterColor;
        bool m_useCustomFooterSeparatorColor;
        bool m_useCustomFooterSeparatorWidth;
        bool m_useCustomRowSeparatorWidth;

        /// <summary>
        /// IsPinning is the only thing setting these apart. Copying and loading treat them as
        /// ordinary bool properties, independent of whether the matching value was copied.
        /// </summary>
        [ManuscriptProperty("Use custom border sides.", IsPinning = true)]
        public bool UseCustomBorderSides
        {
            get { return m_useCustomBorderSides; }
            set { UpdateProperty(ref m_useCustomBorderSides, value); }
        }
        [ManuscriptProperty("Use custom show header.", IsPinning = true)]
        public bool UseCustomShowHeader
        {
            get { return m_useCustomShowHeader; }
            set { UpdateProperty(ref m_useCustomShowHeader, value); }
        }
        [ManuscriptProperty("Use custom show footer.", IsPinning = true)]
        public bool UseCustomShowFooter
        {
            get { return m_useCustomShowFooter; }
            set { UpdateProperty(ref m_useCustomShowFooter, value); }
        }
        [ManuscriptProperty("Use custom header color.", IsPinning = true)]
        public bool UseCustomHeaderColor
        {
            get { return m_useCustomHeaderColor; }
            set { UpdateProperty(ref m_useCustomHeaderColor, value); }
        }
        [ManuscriptProperty("Use custom header separator color.", IsPinning = true)]
        public bool UseCustomHeaderSeparatorColor
        {
            get { return m_useCustomHeaderSeparatorColor; }
            set { UpdateProperty(ref m_useCustomHeaderSeparatorColor, value); }
        }
        [ManuscriptProperty("Use custom header separator width.", IsPinning = true)]
        public bool UseCustomHeaderSeparatorWidth
        {
            get { return m_useCustomHeaderSeparatorWidth; }
            set { UpdateProperty(ref m_useCustomHeaderSeparatorWidth, value); }
        }
        [ManuscriptProperty("Use custom footer color.", IsPinning = true)]
        public bool UseCustomFooterColor
        {
            get { return m_useCustomFooterColor; }
            set { UpdateProperty(ref m_useCustomFooterColor, value); }
        }
        [ManuscriptProperty("Use custom footer separator color.", IsPinning = true)]
        public bool UseCustomFooterSeparatorColor
        {
            get { return m_useCustomFooterSeparatorColor; }
            set { UpdateProperty(ref m_useCustomFooterSeparatorColor, value); }
        }
        [ManuscriptProperty("Use custom footer separator width.", IsPinning = true)]
        public bool UseCustomFooterSeparatorWidth
        {
            get { return m_useCustomFooterSeparatorWidth; }
            set { UpdateProperty(ref m_useCustomFooterSeparatorWidth, value); }
        }
        [ManuscriptProperty("Use custom row separator width.", IsPinning = true)]
        public bool UseCustomRowSeparatorWidth
        {
            get { return m_useCustomRowSeparatorWidth; }
            set { UpdateProperty(ref m_useCustomRowSeparatorWidth, value); }
        }

        /// <summary>
        /// These hold names of document variables. Only a name beginning with Variable\ takes part
        /// in variable resolution, and such a name that is missing from the variable dictionary is
        /// reset to null in the store.
        /// </summary>
        string m_borderSidesSource;
        string m_showHeaderSource;
        string m_showFooterSource;
        string m_headerColorSource;
        string m_headerSeparatorColorSource;
        string m_headerSeparatorWidthSource;
        string m_footerColorSource;
        string m_footerSeparatorColorSource;
        string m_footerSeparatorWidthSource;
        string m_rowSeparatorWidthSource;

        /// <summary>
        /// VariableTargets names the property this source feeds, and variable resolution writes the
        /// converted variable value under exactly that key in the store. The source setters use
        /// SetProperty, unlike the value setters above.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderSides" })]
        public string BorderSidesSource
        {
            get { return m_borderSidesSource; }
            set { SetProperty(ref m_borderSidesSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ShowHeader" })]
        public string ShowHeaderSource
        {
            get { return m_showHeaderSource; }
            set { SetProperty(ref m_showHeaderSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ShowFooter" })]
        public string ShowFooterSource
        {
            get { return m_showFooterSource; }
            set { SetProperty(ref m_showFooterSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HeaderColor" })]
        public string HeaderColorSource
        {
            get { return m_headerColorSource; }
            set { SetProperty(ref m_headerColorSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HeaderSeparatorColor" })]
        public string HeaderSeparatorColorSource
        {
            get { return m_headerSeparatorColorSource; }
            set { SetProperty(ref m_headerSeparatorColorSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HeaderSeparatorWidth" })]
        public string HeaderSeparatorWidthSource
        {
            get { return m_headerSeparatorWidthSource; }
            set { SetProperty(ref m_headerSeparatorWidthSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FooterColor" })]
        public string FooterColorSource
        {
            get { return m_footerColorSource; }
            set { SetProperty(ref m_footerColorSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FooterSeparatorColor" })]
        public string FooterSeparatorColorSource
        {
            get { return m_footerSeparatorColorSource; }
            set { SetProperty(ref m_footerSeparatorColorSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FooterSeparatorWidth" })]
        public string FooterSeparatorWidthSource
        {
            get { return m_footerSeparatorWidthSource; }
            set { SetProperty(ref m_footerSeparatorWidthSource, value); }
        }
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "RowSeparatorWidth" })]
        public string RowSeparatorWidthSource
        {
            get { return m_rowSeparatorWidthSource; }
            set { SetProperty(ref m_rowSeparatorWidthSource, value); }
        }
    }
}
