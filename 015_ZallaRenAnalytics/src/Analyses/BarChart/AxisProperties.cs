/*
 * Holds one chart axis's settings on top of the axis template, generic over the grid-line settings
 * type. The settings fall into three groups. HasUserDefinedValueRange and the actual range minimum
 * and maximum carry PresentationProperty. Five Use* flags are pinning manuscript settings. The
 * requested scale values start as NaN, or -1 for Decimals, matching the Default recorded in their
 * attributes. Every setter goes through the inherited UpdateProperty helper, and the double-valued
 * manuscript ones pass DoubleExtension.IsEqualValue as their comparison.
 */
using ZallaRen.Common.Extensions;
namespace ZallaRen.Analytics.Analyses.BarChart
{
    using System;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    /// <summary>
    /// TGridLineProperties must derive from GridLineProperties and is only passed on to the
    /// template base; no member here uses it.
    /// </summary>
    public class AxisProperties<TGridLineProperties> : AxisTemplateProperties<TGridLineProperties> where TGridLineProperties : GridLineProperties
    {
        private bool m_useCustomLocation;

        /// <summary>
        /// The actual range has no initializer and starts at 0, unlike the requested range below,
        /// which starts at NaN.
        /// </summary>
        private double m_actualValueRangeMinimum;
        private double m_actualValueRangeMaximum;
        /// <summary>
        /// These NaN initial values equal the Default = double.NaN in the matching attributes, so a
        /// fresh axis reports its declared defaults for range, step and log step.
        /// </summary>
        private double m_valueRangeMinimum = Double.NaN;
        private double m_valueRangeMaximum = Double.NaN;
        private double m_stepLength = Double.NaN;
        /// <summary>
        /// -1 mirrors the Default = -1 on the Decimals attribute.
        /// </summary>
        private int m_decimals = -1;
        private bool m_isReversed;
        private bool m_useLogarithmicScale;
        private double m_logarithmicScaleStep = Double.NaN;
        private ChartScaleMode m_scaleMode;
        private bool m_useCustomGridLines;
        private bool m_useCustomMinorTickMarks;
        private bool m_useCustomTickMarkColor;
        private bool m_useCustomTickMode;
        private bool m_hasUserDefinedValueRange;

        /// <summary>
        /// The public constructor relies on the base's parameterless constructor, while the
        /// protected one lets subclasses hand in their own FontProperties.
        /// </summary>
        public AxisProperties()
        {
 
        }
        protected AxisProperties(FontProperties font)
            : base(font)
        {

        }

        /// <summary>
        /// PresentationProperty is used instead of ManuscriptProperty for this and the two
        /// actual-range properties, and none of the three records a description or default.
        /// </summary>
        [PresentationProperty]
        public bool HasUserDefinedValueRange
        {
            get
            {
                return m_hasUserDefinedValueRange;
            }
            set
            {
                UpdateProperty(ref m_hasUserDefinedValueRange, value);
            }
        }
        [PresentationProperty]
        public double ActualValueRangeMinimum
        {
            get
            {
                return m_actualValueRangeMinimum;
            }
            set
            {
                UpdateProperty(ref m_actualValueRangeMinimum, value);
            }
        }

        [PresentationProperty]
        public double ActualValueRangeMaximum
        {
            get
            {
                return m_actualValueRangeMaximum;
            }
            set
            {
                UpdateProperty(ref m_actualValueRangeMaximum, value);
            }
        }

        /// <summary>
        /// Each of the five Use* flags carries IsPinning = true and Default = false, and the latter
        /// matches the bool field's initial value.
        /// </summary>
        [ManuscriptProperty("Use custom axis location", Default = false, IsPinning = true)]
        public bool UseCustomLocation
        {
            get
            {
                return m_useCustomLocation;
            }

            set
            {
                UpdateProperty(ref m_useCustomLocation, value);
            }
        }

        [ManuscriptProperty("Use custom grid lines", Default = false, IsPinning = true)]
        public bool UseCustomGridLines
        {
            get
            {
                return m_useCustomGridLines;
            }

            set
            {
                UpdateProperty(ref m_useCustomGridLines, value);
            }
        }

        [ManuscriptProperty("Use custom minor tick marks", Default = false, IsPinning = true)]
        public bool UseCustomMinorTickMarks
        {
            get
            {
                return m_useCustomMinorTickMarks;
            }

            set
            {
                UpdateProperty(ref m_useCustomMinorTickMarks, value);
            }
        }

        [ManuscriptProperty("Use custom tick mark color", Default = false, IsPinning = true)]
        public bool UseCustomTickMarkColor
        {
            get
            {
                return m_useCustomTickMarkColor;
            }

            set
            {
                UpdateProperty(ref m_useCustomTickMarkColor, value);
            }
        }

        [ManuscriptProperty("Use custom tick mode", Default = false, IsPinning = true)]
        public bool UseCustomTickMode
        {
            get
            {
                return m_useCustomTickMode;
            }

            set
            {
                UpdateProperty(ref m_useCustomTickMode, value);
            }
        }

        [ManuscriptProperty("Value range minimum", Default = double.NaN)]
        public double ValueRangeMinimum
        {
            get
            {
                return m_valueRangeMinimum;
            }
            set
            {
                // IsEqualValue replaces the default comparison here. Under ordinary double
                // equality NaN never equals NaN, so the choice of comparer decides how these
                // NaN-initialized fields compare.
                UpdateProperty(ref m_valueRangeMinimum, value, DoubleExtension.IsEqualValue);
            }
        }

        [ManuscriptProperty("Value range maximum", Default = double.NaN)]
        public double ValueRangeMaximum
        {
            get
            {
                return m_valueRangeMaximum;
            }
            set
            {
                UpdateProperty(ref m_valueRangeMaximum, value, DoubleExtension.IsEqualValue);
            }
        }

        [ManuscriptProperty("Step length", Default = double.NaN)]
        public double StepLength
        {
            get
            {
                return m_stepLength;
            }
            set
            {
                UpdateProperty(ref m_stepLength, value, DoubleExtension.IsEqualValue);
            }
        }

        /// <summary>
        /// Being an int, Decimals has no NaN case and uses the plain UpdateProperty overload.
        /// </summary>
        [ManuscriptProperty("Decimals", Default = -1)]
        public int Decimals
        {
            get
            {
                return m_decimals;
            }
            set
            {
                UpdateProperty(ref m_decimals, value);
            }
        }


        [ManuscriptProperty("Is reversed", Default = false)]
        public bool IsReversed
        {
            get
            {
                return m_isReversed;
            }

            set
            {
                UpdateProperty(ref m_isReversed, value);
            }
        }

        [ManuscriptProperty("Logarithmic scale", Default = false)]
        public bool UseLogarithmicScale
        {
            get
            {
                return m_useLogarithmicScale;
            }
            set
            {
                UpdateProperty(ref m_useLogarithmicScale, value);
            }
        }

        [ManuscriptProperty("Logarithmic scale step", Default = double.NaN)]
        public double LogarithmicScaleStep
        {
            get
            {
                return m_logarithmicScaleStep;
            }
            set
            {
                // Uses the same NaN-aware comparer as the other double settings, since this step
                // also starts at NaN.
                UpdateProperty(ref m_logarithmicScaleStep, value, DoubleExtension.IsEqualValue);
            }
        }

        /// <summary>
        /// The field has no initializer, so it starts at the enum's zero value.
        /// </summary>
        [ManuscriptProperty("Scale mode", Default = ChartScaleMode.Automatic)]
        public ChartScaleMode ScaleMode
        {
            get
            {
                return m_scaleMode;
            }
            set
            {
                UpdateProperty(ref m_scaleMode, value);
            }
        }
    }
}
