/*
 * Extends the page template settings with fourteen boolean flags, each false by default and marked
 * IsPinning = true. They cover zoom factor, margin, padding, page margin, background color, scale
 * to fit, fixed layout, chart-text width, height and distance, and inner and outer grid color and
 * width. The constraints narrow the text and chart-text types to TextDefaultProperties and
 * ChartTextDefaultProperties, so a defaults page can only be built over those default variants.
 */
#nullable enable

using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class PageDefaultProperties<TText, TChartText> : PageTemplateProperties<TText, TChartText>
    where TText : TextDefaultProperties, new()
    where TChartText : ChartTextDefaultProperties, new()
    {
        private bool m_useCustomZoomFactor;
        private bool m_useCustomMargin;
        private bool m_useCustomPadding;
        private bool m_useCustomBackgroundColor;
        private bool m_useCustomScaleToFit;
        private bool m_useCustomPageMargin;
        private bool m_useCustomFixedLayout;
        private bool m_useCustomChartTextWidth;
        private bool m_useCustomChartTextHeight;
        private bool m_useCustomChartTextDistance;
        private bool m_useCustomInnerGridColor;
        private bool m_useCustomOuterGridColor;
        private bool m_useCustomInnerGridWidth;
        private bool m_useCustomOuterGridWidth;

        /// <summary>
        /// Like every flag here, this one is stored through UpdateProperty, the same path the
        /// template values use.
        /// </summary>
        [ManuscriptProperty("Use custom zoom factor", Default = false, IsPinning = true)]
        public bool UseCustomZoomFactor
        {
            get => m_useCustomZoomFactor;
            set => UpdateProperty(ref m_useCustomZoomFactor, value);
        }

        /// <summary>
        /// Display labels do not follow property names here: UseCustomMargin and UseCustomPadding
        /// share the label "Use custom spacing".
        /// </summary>
        [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            get => m_useCustomMargin;
            set => UpdateProperty(ref m_useCustomMargin, value);
        }

        [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
        public bool UseCustomPadding
        {
            get => m_useCustomPadding;
            set => UpdateProperty(ref m_useCustomPadding, value);
        }

        /// <summary>
        /// The property UseCustomPageMargin is the one labelled "Use custom margin", so match on
        /// property names rather than labels when mapping flags to settings.
        /// </summary>
        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomPageMargin
        {
            get => m_useCustomPageMargin;
            set => UpdateProperty(ref m_useCustomPageMargin, value);
        }

        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomBackgroundColor
        {
            get => m_useCustomBackgroundColor;
            set => UpdateProperty(ref m_useCustomBackgroundColor, value);
        }

        [ManuscriptProperty("Use custom scale to fit", Default = false, IsPinning = true)]
        public bool UseCustomScaleToFit
        {
            get => m_useCustomScaleToFit;
            set => UpdateProperty(ref m_useCustomScaleToFit, value);
        }

        [ManuscriptProperty("Use custom fixed layout", Default = false, IsPinning = true)]
        public bool UseCustomFixedLayout
        {
            get => m_useCustomFixedLayout;
            set => UpdateProperty(ref m_useCustomFixedLayout, value);
        }

        /// <summary>
        /// These chart-text flags reuse the width, height and distance labels of
        /// ChartTextDefaultProperties but have no position flag. Their property names carry a
        /// ChartText prefix that separates them from the page-level flags.
        /// </summary>
        [ManuscriptProperty("Use custom width", Default = false, IsPinning = true)]
        public bool UseCustomChartTextWidth
        {
            get => m_useCustomChartTextWidth;
            set => UpdateProperty(ref m_useCustomChartTextWidth, value);
        }

        [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
        public bool UseCustomChartTextHeight
        {
            get => m_useCustomChartTextHeight;
            set => UpdateProperty(ref m_useCustomChartTextHeight, value);
        }

        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomChartTextDistance
        {
            get => m_useCustomChartTextDistance;
            set => UpdateProperty(ref m_useCustomChartTextDistance, value);
        }

        /// <summary>
        /// The grid flags come in inner and outer pairs for color and width, four in all, and each
        /// is set on its own.
        /// </summary>
        [ManuscriptProperty("Use custom inner grid color", Default = false, IsPinning = true)]
        public bool UseCustomInnerGridColor
        {
            get => m_useCustomInnerGridColor;
            set => UpdateProperty(ref m_useCustomInnerGridColor, value);
        }

        [ManuscriptProperty("Use custom outer grid color", Default = false, IsPinning = true)]
        public bool UseCustomOuterGridColor
        {
            get => m_useCustomOuterGridColor;
            set => UpdateProperty(ref m_useCustomOuterGridColor, value);
        }

        [ManuscriptProperty("Use custom inner grid width", Default = false, IsPinning = true)]
        public bool UseCustomInnerGridWidth
        {
            get => m_useCustomInnerGridWidth;
            set => UpdateProperty(ref m_useCustomInnerGridWidth, value);
        }

        [ManuscriptProperty("Use custom outer grid width", Default = false, IsPinning = true)]
        public bool UseCustomOuterGridWidth
        {
            get => m_useCustomOuterGridWidth;
            set => UpdateProperty(ref m_useCustomOuterGridWidth, value);
        }
    }
}
