/*
 * Holds the template values a page can be built from: zoom factor, spacing, padding, page margin,
 * background colour, scale to fit, fixed layout, grid colours and widths, and nested header,
 * footer and chart text. The generic form lets derived classes choose their own text and
 * chart-text types, and the non-generic PageTemplateProperties fixes them to the template types.
 * Numeric setters check their input and throw on bad values, then pass the field by reference to
 * the inherited UpdateProperty.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.Binder;
using ZallaRen.Utilities;
namespace ZallaRen.Analytics.Analyses.Binder
{
    /// <summary>
    /// Page properties.
    /// </summary>
    public class PageTemplateProperties : PageTemplateProperties<TextTemplateProperties, ChartTextTemplateProperties>
    { }

    /// <summary>
    /// The new() constraints let the class create its own TText and TChartText instances in the
    /// property initialisers at the end.
    /// </summary>
    public class PageTemplateProperties<TText, TChartText> : PropertyChangedBase
        where TText : TextTemplateProperties, new()
        where TChartText : ChartTextTemplateProperties, new()
    {
        private double m_zoomFactor = 1.0;
        [ManuscriptProperty("Zoom factor", Default = 1.0)]
        public double ZoomFactor
        {
            get { return m_zoomFactor; }
            set
            {
                // Zero, negatives and NaN all throw, since !(value > 0) is true for each of them,
                // while 2.0 is stored.
                if (!(value > 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than zero.");

                UpdateProperty(ref m_zoomFactor, value);
            }
        }

        private double m_margin = 5.0;
        [ManuscriptProperty("Spacing", Default = 5.0)]
        public double Margin
        {
            get { return m_margin; }
            set
            {
                // Zero is accepted, while negatives and NaN throw. This field starts at 5.0 and
                // Padding below starts at 0.0, each matching its Default.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");

                UpdateProperty(ref m_margin, value);
            }
        }

        private double m_padding;
        [ManuscriptProperty("Padding", Default = 0.0)]
        public double Padding
        {
            get { return m_padding; }
            set
            {
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");

                UpdateProperty(ref m_padding, value);
            }
        }

        private Thickness m_pageMargin;
        [ManuscriptProperty("Margin", Default = "0.0")]
        public Thickness PageMargin
        {
            get { return m_pageMargin; }
            set
            {
                // Only a negative component throws. A NaN component makes every comparison here
                // false and goes on to the next test.
                if (value.Bottom < 0 || value.Left < 0 || value.Top < 0 || value.Right < 0)
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");

                // The else branch is taken only when a component is NaN, and it stores a uniform
                // zero Thickness, so Thickness(1, NaN, 0, 0) becomes Thickness(0). Infinite
                // components pass both tests and are stored.
                if (value.Bottom >= 0 && value.Left >= 0 && value.Top >= 0 && value.Right >= 0)
                    UpdateProperty(ref m_pageMargin, value);
                else
                    UpdateProperty(ref m_pageMargin, new Thickness(0.0));
            }
        }

        /// <summary>
        /// Colours are stored as given, and the background and both grid colours start Transparent.
        /// </summary>
        private Color m_backgroundColor = Colors.Transparent;
        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        private bool m_scaleToFit;
        [ManuscriptProperty("Scale to fit", Default = false)]
        public bool ScaleToFit
        {
            get { return m_scaleToFit; }
            set { UpdateProperty(ref m_scaleToFit, value); }
        }

        /// <summary>
        /// The booleans have no checks, and both start false like their Defaults.
        /// </summary>
        private bool m_fixedLayout;
        [ManuscriptProperty("Fixed layout", Default = false)]
        public bool FixedLayout
        {
            get { return m_fixedLayout; }
            set { UpdateProperty(ref m_fixedLayout, value); }
        }

        private Color m_innerGridColor = Colors.Transparent;
        [ManuscriptProperty("Inner grid color", Default = "Transparent")]
        public Color InnerGridColor
        {
            get { return m_innerGridColor; }
            set { UpdateProperty(ref m_innerGridColor, value); }
        }

        private double m_innerGridWidth;
        [ManuscriptProperty("Inner grid width", Default = 0)]
        public double InnerGridWidth
        {
            get { return m_innerGridWidth; }
            set
            {
                // Grid widths follow the spacing rule: 0 and positive values are stored, while
                // negative values or NaN throw.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");

                UpdateProperty(ref m_innerGridWidth, value);
            }
        }

        private Color m_outerGridColor = Colors.Transparent;
        [ManuscriptProperty("Outer grid color", Default = "Transparent")]
        public Color OuterGridColor
        {
            get { return m_outerGridColor; }
            set { UpdateProperty(ref m_outerGridColor, value); }
        }

        private double m_outerGridWidth;
        [ManuscriptProperty("Outer grid width", Default = 0)]
        public double OuterGridWidth
        {
            get { return m_outerGridWidth; }
            set
            {
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");

                UpdateProperty(ref m_outerGridWidth, value);
            }
        }

        /// <summary>
        /// These initialisers run at construction, so every template owns its own Header, Footer
        /// and ChartText. None has a setter, so callers change their contents instead of replacing
        /// them.
        /// </summary>
        [ManuscriptNestedProperty]
        public TText Header { get; } = new TText();

        [ManuscriptNestedProperty]
        public TText Footer { get; } = new TText();

        [ManuscriptNestedProperty]
        public TChartText ChartText { get; } = new TChartText();
    }
}
