using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class LegendProperties : LegendTemplateProperties<BorderProperties, FontProperties>
    {
        /// <summary>
        /// Marked PresentationProperty rather than ManuscriptProperty, so it carries no manuscript
        /// label or declared default; the field starts false.
        /// </summary>
        private bool m_actualShowLegendOverride;
        private IExpressionContext? m_expressionContext;
        private bool m_useCustomLocation;
        private bool m_useCustomShowAnalysisInLegend;
        private bool m_useCustomShowLegend;
        private bool m_useCustomLayoutMode;
        private bool m_useCustomMargin;
        private bool m_useCustomAlignment;
        private bool m_useCustomSampleSize;
        private bool m_useCustomHideForecast;
        private bool m_useCustomIsReversed;
        private bool m_useCustomDistance;
        private bool m_useCustomSpacing;
        private bool m_useCustomSampleWidth;

        [PresentationProperty]
        public bool ActualShowLegendOverride
        {
            get => m_actualShowLegendOverride;
            set => UpdateProperty(ref m_actualShowLegendOverride, value);
        }
        /// <summary>
        /// Held in a backing field and set through UpdateProperty, so replacing the context takes
        /// the same change path as the other properties in this class.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext? ExpressionContext
        {
            get => m_expressionContext;
            set => UpdateProperty(ref m_expressionContext, value);
        }

        /// <summary>
        /// Each UseCustom flag from here down is declared with IsPinning = true and Default = false
        /// and stores nothing but its own boolean; none of the setters reads or changes another
        /// property.
        /// </summary>
        [ManuscriptProperty("Use custom location", Default = false, IsPinning = true)]
        public bool UseCustomLocation
        {
            get { return m_useCustomLocation; }
            set { UpdateProperty(ref m_useCustomLocation, value); }
        }

        [ManuscriptProperty("Use custom show analysis in legend", Default = false, IsPinning = true)]
        public bool UseCustomShowAnalysisInLegend
        {
            get { return m_useCustomShowAnalysisInLegend; }
            set { UpdateProperty(ref m_useCustomShowAnalysisInLegend, value); }
        }

        [ManuscriptProperty("Use custom show legend", Default = false, IsPinning = true)]
        public bool UseCustomShowLegend
        {
            get { return m_useCustomShowLegend; }
            set { UpdateProperty(ref m_useCustomShowLegend, value); }
        }

        [ManuscriptProperty("Use custom layout mode", Default = false, IsPinning = true)]
        public bool UseCustomLayoutMode
        {
            get { return m_useCustomLayoutMode; }
            set { UpdateProperty(ref m_useCustomLayoutMode, value); }
        }

        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }

        [ManuscriptProperty("Use custom alignment", Default = false, IsPinning = true)]
        public bool UseCustomAlignment
        {
            get { return m_useCustomAlignment; }
            set { UpdateProperty(ref m_useCustomAlignment, value); }
        }

        [ManuscriptProperty("Use custom sample size", Default = false, IsPinning = true)]
        public bool UseCustomSampleSize
        {
            get { return m_useCustomSampleSize; }
            set { UpdateProperty(ref m_useCustomSampleSize, value); }
        }

        /// <summary>
        /// The label says sample length while the property and field say width; the label is the
        /// string in the attribute, not the member name.
        /// </summary>
        [ManuscriptProperty("Use custom sample length", Default = false, IsPinning = true)]
        public bool UseCustomSampleWidth
        {
            get { return m_useCustomSampleWidth; }
            set { UpdateProperty(ref m_useCustomSampleWidth, value); }
        }

        [ManuscriptProperty("Use custom hide forecast", Default = false, IsPinning = true)]
        public bool UseCustomHideForecast
        {
            get { return m_useCustomHideForecast; }
            set { UpdateProperty(ref m_useCustomHideForecast, value); }
        }

        /// <summary>
        /// The label reads "show in reverse order" for the member named IsReversed.
        /// </summary>
        [ManuscriptProperty("Use custom show in reverse order", Default = false, IsPinning = true)]
        public bool UseCustomIsReversed
        {
            get { return m_useCustomIsReversed; }
            set { UpdateProperty(ref m_useCustomIsReversed, value); }
        }

        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomDistance
        {
            get { return m_useCustomDistance; }
            set { UpdateProperty(ref m_useCustomDistance, value); }
        }

        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomSpacing
        {
            get { return m_useCustomSpacing; }
            set { UpdateProperty(ref m_useCustomSpacing, value); }
        }
    }
}
