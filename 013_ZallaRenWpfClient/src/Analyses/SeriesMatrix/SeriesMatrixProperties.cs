/*
 * Holds the editable settings of a series-matrix analysis: an upper and a lower bound percentage,
 * whether each bound is computed from absolute values, a color per bound, and nested row and
 * column order lists. Every setter raises a change notification only when the value actually
 * changes. The field initializers match the defaults declared in the attributes.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.SeriesMatrix
{
    public class SeriesMatrixOrderDefinitions : PropertyChangedBase
    {
        /// <summary>
        /// The collection is created once and exposed read-only, so callers change its contents
        /// rather than replacing it.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<SeriesMatrixOrderDefinition> Order { get; } = new ObservableCollection<SeriesMatrixOrderDefinition>();
    }

    public class SeriesMatrixProperties : VariableProperties
    {
        /// <summary>
        /// Starting at true keeps a new instance consistent with the attribute defaults of true.
        /// </summary>
        private bool m_isUpperAbsolute = true;

        private bool m_isLowerAbsolute = true;

        private double m_lowerBounds;

        private double m_upperBounds;

        private Color m_upperBoundsColor = Colors.Blue;

        private Color m_lowerBoundsColor = Colors.Red;

        [ManuscriptProperty("Percentual value defining the upper bound values", Default = 0.0)]
        public double UpperBounds
        {
            get => m_upperBounds;
            set
            {
                // Doubles are compared approximately, so a write that differs only by rounding
                // noise raises no notification. The other properties rely on UpdateProperty for
                // the same guard.
                if (!value.AreValuesApproximatelyEqual(m_upperBounds))
                {
                    m_upperBounds = value;
                    OnPropertyChanged(nameof(UpperBounds));
                }
            }
        }

        [ManuscriptProperty("If the upper bound should be calculated using absolute values", Default = true)]
        public bool IsUpperAbsolute { get => m_isUpperAbsolute; set => UpdateProperty(ref m_isUpperAbsolute, value, nameof(IsUpperAbsolute)); }

        [ManuscriptProperty("Main title text color", Default = "Blue")]
        public Color UpperBoundsColor
        {
            get => m_upperBoundsColor;
            set => UpdateProperty(ref m_upperBoundsColor, value, nameof(UpperBoundsColor));
        }

        [ManuscriptProperty("Percentual value defining the lower bound values", Default = 0.0)]
        public double LowerBounds
        {
            get => m_lowerBounds;
            set
            {
                if (!value.AreValuesApproximatelyEqual(m_lowerBounds))
                {
                    m_lowerBounds = value;
                    OnPropertyChanged(nameof(LowerBounds));
                }
            }
        }

        [ManuscriptProperty("If the lower bound should be calculated using absolute values", Default = true)]
        public bool IsLowerAbsolute { get => m_isLowerAbsolute; set => UpdateProperty(ref m_isLowerAbsolute, value, nameof(IsLowerAbsolute)); }

        [ManuscriptProperty("Main title text color", Default = "Red")]
        public Color LowerBoundsColor
        {
            get => m_lowerBoundsColor;
            set => UpdateProperty(ref m_lowerBoundsColor, value, nameof(LowerBoundsColor));
        }

        /// <summary>
        /// Unlike Order, these have public setters, so a caller may swap in a whole new definitions
        /// object.
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesMatrixOrderDefinitions ColumnOrder { get; set; } = new SeriesMatrixOrderDefinitions();

        [ManuscriptNestedProperty]
        public SeriesMatrixOrderDefinitions RowOrder { get; set; } = new SeriesMatrixOrderDefinitions();
    }
}
