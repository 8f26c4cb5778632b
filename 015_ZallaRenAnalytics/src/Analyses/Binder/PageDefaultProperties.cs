/*
 * Adds pinning flags to the page template. Each flag is a boolean marked IsPinning, and most match
 * by name a value held in the PageTemplateProperties base: zoom factor, margin, padding, page
 * margin, background colour, scale to fit, fixed layout, and grid colours and widths. No values
 * are stored here, only the flags. The generic arguments pass through to the base, which creates
 * Header, Footer and ChartText from them.
 */
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.Binder;
namespace ZallaRen.Analytics.Analyses.Binder
{
    /// <summary>
    /// These constraints narrow the base's. C# accepts them only if TextDefaultProperties and
    /// ChartTextDefaultProperties convert to TextTemplateProperties and
    /// ChartTextTemplateProperties, so each is, or derives from, the base's type. Both also need a
    /// public parameterless constructor for the base's initialisers.
    /// </summary>
    public class PageDefaultProperties<TText, TChartText> : PageTemplateProperties<TText, TChartText>
        where TText : TextDefaultProperties, new() where TChartText : ChartTextDefaultProperties, new()
    {
        /// <summary>
        /// None of the flag fields has an initialiser, so every flag starts false, matching its
        /// Default attribute.
        /// </summary>
        private bool m_useCustomZoomFactor;
        [ManuscriptProperty("Use custom zoom factor", Default = false, IsPinning = true)]
        public bool UseCustomZoomFactor
        {
            get { return m_useCustomZoomFactor; }
            set { UpdateProperty(ref m_useCustomZoomFactor, value); }
        }

        /// <summary>
        /// This flag corresponds to the base's double Margin. UseCustomPageMargin below corresponds
        /// to the Thickness PageMargin, which is a different setting.
        /// </summary>
        private bool m_useCustomMargin;
        [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }

        private bool m_useCustomPadding;
        [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { UpdateProperty(ref m_useCustomPadding, value); }
        }

        private bool m_useCustomPageMargin;
        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomPageMargin
        {
            get { return m_useCustomPageMargin; }
            set { UpdateProperty(ref m_useCustomPageMargin, value); }
        }

        private bool m_useCustomBackgroundColor;
        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomBackgroundColor
        {
            get { return m_useCustomBackgroundColor; }
            set { UpdateProperty(ref m_useCustomBackgroundColor, value); }
        }

        private bool m_useCustomScaleToFit;
        [ManuscriptProperty("Use custom scale to fit", Default = false, IsPinning = true)]
        public bool UseCustomScaleToFit
        {
            get { return m_useCustomScaleToFit; }
            set { UpdateProperty(ref m_useCustomScaleToFit, value); }
        }

        private bool m_useCustomFixedLayout;
        [ManuscriptProperty("Use custom fixed layout", Default = false, IsPinning = true)]
        public bool UseCustomFixedLayout
        {
            get { return m_useCustomFixedLayout; }
            set { UpdateProperty(ref m_useCustomFixedLayout, value); }
        }

        /// <summary>
        /// Unlike the flags above, these three chart text flags have no value of the same name in
        /// the base class. They sit beside the ChartText object inherited from it.
        /// </summary>
        private bool m_useCustomChartTextWidth;
        [ManuscriptProperty("Use custom width", Default = false, IsPinning = true)]
        public bool UseCustomChartTextWidth
        {
            get { return m_useCustomChartTextWidth; }
            set { UpdateProperty(ref m_useCustomChartTextWidth, value); }
        }

        private bool m_useCustomChartTextHeight;
        [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
        public bool UseCustomChartTextHeight
        {
            get { return m_useCustomChartTextHeight; }
            set { UpdateProperty(ref m_useCustomChartTextHeight, value); }
        }

        private bool m_useCustomChartTextDistance;
        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomChartTextDistance
        {
            get { return m_useCustomChartTextDistance; }
            set { UpdateProperty(ref m_useCustomChartTextDistance, value); }
        }

        /// <summary>
        /// There are four grid flags, one each for inner colour, outer colour, inner width and
        /// outer width. They match the four grid values of the base class.
        /// </summary>
        private bool m_useCustomInnerGridColor;
        [ManuscriptProperty("Use custom inner grid color", Default = false, IsPinning = true)]
        public bool UseCustomInnerGridColor
        {
            get { return m_useCustomInnerGridColor; }
            set { UpdateProperty(ref m_useCustomInnerGridColor, value); }
        }

        private bool m_useCustomOuterGridColor;
        [ManuscriptProperty("Use custom outer grid color", Default = false, IsPinning = true)]
        public bool UseCustomOuterGridColor
        {
            get { return m_useCustomOuterGridColor; }
            set { UpdateProperty(ref m_useCustomOuterGridColor, value); }
        }

        private bool m_useCustomInnerGridWidth;
        [ManuscriptProperty("Use custom inner grid width", Default = false, IsPinning = true)]
        public bool UseCustomInnerGridWidth
        {
            get { return m_useCustomInnerGridWidth; }
            set { UpdateProperty(ref m_useCustomInnerGridWidth, value); }
        }

        private bool m_useCustomOuterGridWidth;
        [ManuscriptProperty("Use custom outer grid width", Default = false, IsPinning = true)]
        public bool UseCustomOuterGridWidth
        {
            get { return m_useCustomOuterGridWidth; }
            set { UpdateProperty(ref m_useCustomOuterGridWidth, value); }
        }
    }
}
