/*
 * Fixes the bar chart graph area template to the concrete BorderProperties and
 * AlternatingRowProperties types and adds ten UseCustom booleans. There is one for each scalar
 * setting inherited from GraphAreaTemplateProperties: border sides, header and footer visibility,
 * header and footer colors, their separator colors and widths, and the row separator width. The
 * nested Border and the two alternating-row objects get no flag. Each flag's setter goes through
 * the inherited UpdateProperty, like the values it refers to.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// Unlike the flags in GlyphProperties, these attributes give no Default, so the only starting
    /// value shown is the field's own false.
    /// </summary>
    public class GraphAreaProperties : GraphAreaTemplateProperties<BorderProperties, AlternatingRowProperties>
    {
        /// <summary>
        /// These flags are stored apart from the values they name, which live in the base class.
        /// Renaming or removing a base property leaves its flag here with nothing to pair with.
        /// </summary>
        private bool m_useCustomBorderSides;
        private bool m_useCustomShowHeader;
        private bool m_useCustomShowFooter;
        private bool m_useCustomHeaderColor;
        private bool m_useCustomHeaderSeparatorColor;
        private bool m_useCustomHeaderSeparatorWidth;
        private bool m_useCustomFooterColor;
        private bool m_useCustomFooterSeparatorColor;
        private bool m_useCustomFooterSeparatorWidth;
        private bool m_useCustomRowSeparatorWidth;

        /// <summary>
        /// Pairs with the base BorderSides, whose attribute defaults to GraphAreaBorderSide.All.
        /// </summary>
        [ManuscriptProperty("Use custom border sides.", IsPinning = true)]
        public bool UseCustomBorderSides
        {
            get { return this.m_useCustomBorderSides; }
            set { this.UpdateProperty(ref this.m_useCustomBorderSides, value); }
        }

        [ManuscriptProperty("Use custom show header.", IsPinning = true)]
        public bool UseCustomShowHeader
        {
            get { return this.m_useCustomShowHeader; }
            set { this.UpdateProperty(ref this.m_useCustomShowHeader, value); }
        }

        [ManuscriptProperty("Use custom show footer.", IsPinning = true)]
        public bool UseCustomShowFooter
        {
            get { return this.m_useCustomShowFooter; }
            set { this.UpdateProperty(ref this.m_useCustomShowFooter, value); }
        }

        [ManuscriptProperty("Use custom header color.", IsPinning = true)]
        public bool UseCustomHeaderColor
        {
            get { return this.m_useCustomHeaderColor; }
            set { this.UpdateProperty(ref this.m_useCustomHeaderColor, value); }
        }

        [ManuscriptProperty("Use custom header separator color.", IsPinning = true)]
        public bool UseCustomHeaderSeparatorColor
        {
            get { return this.m_useCustomHeaderSeparatorColor; }
            set { this.UpdateProperty(ref this.m_useCustomHeaderSeparatorColor, value); }
        }

        [ManuscriptProperty("Use custom header separator width.", IsPinning = true)]
        public bool UseCustomHeaderSeparatorWidth
        {
            get { return this.m_useCustomHeaderSeparatorWidth; }
            set { this.UpdateProperty(ref this.m_useCustomHeaderSeparatorWidth, value); }
        }

        [ManuscriptProperty("Use custom footer color.", IsPinning = true)]
        public bool UseCustomFooterColor
        {
            get { return this.m_useCustomFooterColor; }
            set { this.UpdateProperty(ref this.m_useCustomFooterColor, value); }
        }

        [ManuscriptProperty("Use custom footer separator color.", IsPinning = true)]
        public bool UseCustomFooterSeparatorColor
        {
            get { return this.m_useCustomFooterSeparatorColor; }
            set { this.UpdateProperty(ref this.m_useCustomFooterSeparatorColor, value); }
        }

        [ManuscriptProperty("Use custom footer separator width.", IsPinning = true)]
        public bool UseCustomFooterSeparatorWidth
        {
            get { return this.m_useCustomFooterSeparatorWidth; }
            set { this.UpdateProperty(ref this.m_useCustomFooterSeparatorWidth, value); }
        }

        /// <summary>
        /// The last flag pairs with RowSeparatorWidth, whose base default is 0.0 rather than the
        /// 1.0 of the header and footer separators.
        /// </summary>
        [ManuscriptProperty("Use custom row separator width.", IsPinning = true)]
        public bool UseCustomRowSeparatorWidth
        {
            get { return this.m_useCustomRowSeparatorWidth; }
            set { this.UpdateProperty(ref this.m_useCustomRowSeparatorWidth, value); }
        }
    }
}
