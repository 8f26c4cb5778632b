/*
 * Specialises the legend settings for a single chart, fixing the border and font types to
 * BorderProperties and FontProperties. Beside the inherited settings it carries two
 * presentation-only values: a show-legend override and an expression context. It also adds nine
 * pinning flags, one for each inherited scalar setting of matching name, all defaulting to false.
 * Every property is a backing field set through UpdateProperty, and the class itself reads none of
 * them.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    /// <summary>
    /// These type arguments satisfy the base constraints, so BorderProperties and FontProperties
    /// derive from BorderTemplateProperties and FontTemplateProperties.
    /// </summary>
    public class LegendProperties : LegendTemplateProperties<BorderProperties, FontProperties>
    {
        private bool m_actualShowLegendOverride;
        private IExpressionContext m_expressionContext;
        private bool m_useCustomLocation;
        private bool m_useCustomShowAnalysisInLegend;
        private bool m_useCustomShowLegend;
        private bool m_useCustomLayoutMode;
        private bool m_useCustomMargin;
        private bool m_useCustomAlignment;
        private bool m_useCustomIsReversed;
        private bool m_useCustomDistance;
        private bool m_useCustomSpacing;

        /// <summary>
        /// Marked PresentationProperty rather than ManuscriptProperty, so it carries no label or
        /// Default metadata; it starts false.
        /// </summary>
        [PresentationProperty]
        public bool ActualShowLegendOverride
        {
            get { return m_actualShowLegendOverride; }
            set { UpdateProperty(ref m_actualShowLegendOverride, value); }
        }

        /// <summary>
        /// Starts null until assigned, so anything reading it must cope with an unset context.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set { UpdateProperty(ref m_expressionContext, value); }
        }

        /// <summary>
        /// Each UseCustom flag pairs with the inherited property of the same name, for example
        /// UseCustomMargin with Margin; all nine carry Default = false and IsPinning = true.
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
