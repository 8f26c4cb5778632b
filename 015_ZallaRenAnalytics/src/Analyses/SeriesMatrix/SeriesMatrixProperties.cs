/*
 * Settings for a series matrix: an upper and a lower bound, each with a percentual value, an
 * absolute flag and a color, plus nested row and column order lists. The two bound values change
 * only when the new number differs beyond NumericalUtilities' approximate equality, and in that
 * case they raise OnPropertyChanged themselves. The other scalar settings go through the base
 * UpdateProperty.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeriesMatrix
{
    public class SeriesMatrixProperties : PropertyChangedBase
    {
        /// <summary>
        /// Set to zero explicitly to match the LowerBounds attribute default of 0; m_upperBounds
        /// gets the same value implicitly.
        /// </summary>
        private double m_lowerBounds = 0.0;

        private double m_upperBounds;

        [ManuscriptProperty("Percentual value defining the upper bound values", Default = 0d)]
        public double UpperBounds
        {
            get
            {
                return m_upperBounds;
            }
            set
            {
                // A value approximately equal to the current one is dropped entirely: the field
                // keeps its old value and no change notification fires.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_upperBounds))
                {
                    m_upperBounds = value;
                    OnPropertyChanged("UpperBounds");
                }
            }
        }

        /// <summary>
        /// Both absolute flags start true, in line with their attribute defaults.
        /// </summary>
        private bool m_isUpperAbsolute = true;

        [ManuscriptProperty("If the upper bound should be calculated using absolute values", Default = true)]
        public bool IsUpperAbsolute
        {
            get
            {
                return m_isUpperAbsolute;
            }
            set
            {
                this.UpdateProperty(ref m_isUpperAbsolute, value, "IsUpperAbsolute");
            }
        }

        private Color m_upperBoundsColor = Colors.Blue;

        [ManuscriptProperty("Main title text color", Default = "Blue")]
        public Color UpperBoundsColor
        {
            get
            {
                return m_upperBoundsColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_upperBoundsColor, value, "UpperBoundsColor");
            }
        }

        [ManuscriptProperty("Percentual value defining the lower bound values", Default = 0d)]
        public double LowerBounds
        {
            get
            {
                return m_lowerBounds;
            }
            set
            {
                // Mirrors the UpperBounds setter, so tiny floating-point differences raise no
                // LowerBounds notification.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_lowerBounds))
                {
                    m_lowerBounds = value;
                    OnPropertyChanged("LowerBounds");
                }
            }
        }

        private bool m_isLowerAbsolute = true;

        [ManuscriptProperty("If the lower bound should be calculated using absolute values", Default = true)]
        public bool IsLowerAbsolute
        {
            get
            {
                return m_isLowerAbsolute;
            }
            set
            {
                this.UpdateProperty(ref m_isLowerAbsolute, value, "IsLowerAbsolute");
            }
        }

        private Color m_lowerBoundsColor = Colors.Red;

        [ManuscriptProperty("Main title text color", Default = "Red")]
        public Color LowerBoundsColor
        {
            get
            {
                return m_lowerBoundsColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_lowerBoundsColor, value, "LowerBoundsColor");
            }
        }

        /// <summary>
        /// Both order containers start as empty instances, so entries can be added right away; the
        /// setters still accept a replacement, including null.
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesMatrixOrderDefinitions ColumnOrder { get; set; } = new SeriesMatrixOrderDefinitions();

        [ManuscriptNestedProperty]
        public SeriesMatrixOrderDefinitions RowOrder { get; set; } = new SeriesMatrixOrderDefinitions();
    }
}
