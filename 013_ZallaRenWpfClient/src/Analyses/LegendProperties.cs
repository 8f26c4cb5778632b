/*
 * Extends the legend template settings, typed with border and font properties, by two presentation
 * properties and a set of UseCustom flags. Each flag is a ManuscriptProperty marked IsPinning with
 * a default of false. Each property has a plain getter and a setter that stores through
 * UpdateProperty, so setting one never changes another. The flags are named after legend settings
 * such as location, margin, alignment, sample size and reverse order.
 */
using System.Windows;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using Unity;

namespace ZallaRen.WpfClient.Analyses
{
    public class LegendProperties : LegendTemplateProperties<BorderProperties, FontProperties>
    {
        /// <summary>
        /// Tagged PresentationProperty rather than ManuscriptProperty, so unlike the flags below it
        /// has no label, default or pinning marker.
        /// </summary>
        private bool m_actualShowLegendOverride;

        [PresentationProperty]
        public bool ActualShowLegendOverride
        {
            get { return m_actualShowLegendOverride; }
            set { UpdateProperty(ref m_actualShowLegendOverride, value); }
        }

        /// <summary>
        /// Starts null until a context is assigned; like the field above, its property carries only
        /// the PresentationProperty marker.
        /// </summary>
        private Analytics.DynamicText.IExpressionContext m_expressionContext;

        [PresentationProperty]
        public Analytics.DynamicText.IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set { UpdateProperty(ref m_expressionContext, value); }
        }

        /// <summary>
        /// The flag backing fields start at false, matching the Default on each attribute, so a new
        /// instance has every UseCustom flag off.
        /// </summary>
        private bool m_useCustomLocation;

        [ManuscriptProperty("Use custom location", Default = false, IsPinning = true)]
        public bool UseCustomLocation
        {
            get { return m_useCustomLocation; }
            set { UpdateProperty(ref m_useCustomLocation, value); }
        }

        private bool m_useCustomShowAnalysisInLegend;

        [ManuscriptProperty("Use custom show analysis in legend", Default = false, IsPinning = true)]
        public bool UseCustomShowAnalysisInLegend
        {
            get { return m_useCustomShowAnalysisInLegend; }
            set { UpdateProperty(ref m_useCustomShowAnalysisInLegend, value); }
        }

        private bool m_useCustomShowListDescriptionInLegend;

        [ManuscriptProperty("Use custom show list description in legend", Default = false, IsPinning = true)]
        public bool UseCustomShowListDescriptionInLegend
        {
            get { return m_useCustomShowListDescriptionInLegend; }
            set { UpdateProperty(ref m_useCustomShowListDescriptionInLegend, value); }
        }

        private bool m_useCustomShowLegend;

        /// <summary>
        /// UseCustomShowLegend and ActualShowLegendOverride are separate fields, and neither setter
        /// touches the other.
        /// </summary>
        [ManuscriptProperty("Use custom show legend", Default = false, IsPinning = true)]
        public bool UseCustomShowLegend
        {
            get { return m_useCustomShowLegend; }
            set { UpdateProperty(ref m_useCustomShowLegend, value); }
        }

        private bool m_useCustomLayoutMode;

        [ManuscriptProperty("Use custom layout mode", Default = false, IsPinning = true)]
        public bool UseCustomLayoutMode
        {
            get { return m_useCustomLayoutMode; }
            set { UpdateProperty(ref m_useCustomLayoutMode, value); }
        }

        private bool m_useCustomMargin;

        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }

        private bool m_useCustomAlignment;

        [ManuscriptProperty("Use custom alignment", Default = false, IsPinning = true)]
        public bool UseCustomAlignment
        {
            get { return m_useCustomAlignment; }
            set { UpdateProperty(ref m_useCustomAlignment, value); }
        }

        private bool m_useCustomSampleSize;

        [ManuscriptProperty("Use custom sample size", Default = false, IsPinning = true)]
        public bool UseCustomSampleSize
        {
            get { return m_useCustomSampleSize; }
            set { UpdateProperty(ref m_useCustomSampleSize, value); }
        }

        private bool m_useCustomSampleWidth;

        [ManuscriptProperty("Use custom sample length", Default = false, IsPinning = true)]
        public bool UseCustomSampleWidth
        {
            get { return m_useCustomSampleWidth; }
            set { UpdateProperty(ref m_useCustomSampleWidth, value); }
        }

        private bool m_useCustomHideForecast;

        [ManuscriptProperty("Use custom hide forecast", Default = false, IsPinning = true)]
        public bool UseCustomHideForecast
        {
            get { return m_useCustomHideForecast; }
            set { UpdateProperty(ref m_useCustomHideForecast, value); }
        }

        /// <summary>
        /// From here on each field sits directly above its attribute; otherwise the false default
        /// and the plain UpdateProperty setter are the same.
        /// </summary>
        private bool m_useCustomIsReversed;
        [ManuscriptProperty("Use custom show in reverse order", Default = false, IsPinning = true)]
        public bool UseCustomIsReversed
        {
            get { return m_useCustomIsReversed; }
            set { UpdateProperty(ref m_useCustomIsReversed, value); }
        }

        private bool m_useCustomDistance;
        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomDistance
        {
            get { return m_useCustomDistance; }
            set { UpdateProperty(ref m_useCustomDistance, value); }
        }

        /// <summary>
        /// UseCustomSpacing has its own backing field, so setting it leaves UseCustomDistance
        /// unchanged.
        /// </summary>
        private bool m_useCustomSpacing;
        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomSpacing
        {
            get { return m_useCustomSpacing; }
            set { UpdateProperty(ref m_useCustomSpacing, value); }
        }
    }
}
