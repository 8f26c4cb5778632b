/*
 * Stores the settings of one page item in the binder: layout mode, zoom, spacing, page margin,
 * background colour, scale to fit, grid colours and widths, and nested header, footer and chart
 * text. Most values have a UseCustom flag marked IsPinning, stored as a separate field. Numeric
 * setters validate before calling UpdateProperty, so a rejected value throws and leaves the field
 * unchanged. The page joins visitor traversal through Accept.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.Binder;
namespace ZallaRen.Analytics.Analyses.Binder
{
    public class PageProperties : BinderItemGroupPropertiesBase
    {
        /// <summary>
        /// Chains to the protected constructor with new instances, so every page gets its own
        /// header, footer and chart text objects rather than shared ones.
        /// </summary>
        public PageProperties()
            : this(new TextProperties(), new TextProperties(), new ChartTextProperties())
        {
        }

        /// <summary>
        /// Subclasses can pass derived TextProperties or ChartTextProperties instances. The three
        /// nested properties have no setter, so this is the only place they are assigned, and a
        /// null argument is stored unchecked.
        /// </summary>
        protected PageProperties(TextProperties header, TextProperties footer, ChartTextProperties chartText)
        {
            // Nothing else in this class sets ItemType.
            ItemType = BinderItemType.Page;
            Header = header;
            Footer = footer;
            ChartText = chartText;
        }

        /// <summary>
        /// Passing this to Visit picks, at compile time, the visitor's Visit overload that best
        /// fits the static type PageProperties.
        /// </summary>
        public override void Accept(ItemPropertiesVisitor visitor)
        {
            visitor.Visit(this);
        }

        private LayoutMode m_layoutMode;
        [ManuscriptProperty("Page layout mode", Default = LayoutMode.Square)]
        public LayoutMode LayoutMode
        {
            get { return m_layoutMode; }
            set { UpdateProperty(ref m_layoutMode, value); }
        }

        /// <summary>
        /// Assigned only in the constructor, like Header and Footer, and exposed without a setter.
        /// </summary>
        [ManuscriptNestedProperty]
        public ChartTextProperties ChartText { get; }

        private bool m_useCustomZoomFactor;
        [ManuscriptProperty("Use custom zoom factor", Default = false, IsPinning = true)]
        public bool UseCustomZoomFactor
        {
            get { return m_useCustomZoomFactor; }
            set { UpdateProperty(ref m_useCustomZoomFactor, value); }
        }

        private double m_zoomFactor = 1.0;
        [ManuscriptProperty("Zoom factor", Default = 1.0)]
        public double ZoomFactor
        {
            get { return m_zoomFactor; }
            set
            {
                // NaN is rejected as well: for 0, -1 or NaN the test value > 0 is false, so the
                // setter throws ArgumentOutOfRangeException. Values such as 0.5 or positive
                // infinity pass.
                if (!(value > 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than zero.");
                UpdateProperty(ref m_zoomFactor, value);
            }
        }

        private bool m_useCustomMargin;
        [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }

        private double m_margin = 5.0;
        [ManuscriptProperty("Spacing", Default = 5.0)]
        public double Margin
        {
            get { return m_margin; }
            set
            {
                // Margin and Padding both start at 5.0 and reject negatives and NaN through
                // !(value >= 0). Exactly 0 is accepted, so -0.1 throws and 0 is stored.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");
                UpdateProperty(ref m_margin, value);
            }
        }

        private bool m_useCustomPadding;
        [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { UpdateProperty(ref m_useCustomPadding, value); }
        }

        /// <summary>
        /// Here the default is 5.0, while the template class's Padding defaults to 0.0.
        /// </summary>
        private double m_padding = 5.0;
        [ManuscriptProperty("Spacing", Default = 5.0)]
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

        private bool m_useCustomPageMargin;
        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomPageMargin
        {
            get { return m_useCustomPageMargin; }
            set { UpdateProperty(ref m_useCustomPageMargin, value); }
        }
        private Thickness m_pageMargin;
        [ManuscriptProperty("Margin", Default = "0.0")]
        public Thickness PageMargin
        {
            get { return m_pageMargin; }
            set
            {
                // A component below zero throws. A NaN component passes this test, because every
                // comparison with NaN is false.
                if (value.Bottom < 0 || value.Left < 0 || value.Top < 0 || value.Right < 0)
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");

                // A NaN component fails the >= 0 test, so the else branch replaces the whole
                // margin with a uniform Thickness(0.0). For example, Thickness(NaN, 2, 2, 2) is
                // stored as all zeros, while Thickness(1, 2, 3, 4) is stored as given.
                if (value.Bottom >= 0 && value.Left >= 0 && value.Top >= 0 && value.Right >= 0)
                    UpdateProperty(ref m_pageMargin, value);
                else
                    UpdateProperty(ref m_pageMargin, new Thickness(0.0));
            }
        }

        private bool m_useCustomBackgroundColor;
        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomBackgroundColor
        {
            get { return m_useCustomBackgroundColor; }
            set { UpdateProperty(ref m_useCustomBackgroundColor, value); }
        }

        /// <summary>
        /// Starts Transparent, matching its Default string, and is stored without validation.
        /// </summary>
        private Color m_backgroundColor = Colors.Transparent;
        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        private bool m_useCustomScaleToFit;
        [ManuscriptProperty("Use custom scale to fit", Default = false, IsPinning = true)]
        public bool UseCustomScaleToFit
        {
            get { return m_useCustomScaleToFit; }
            set { UpdateProperty(ref m_useCustomScaleToFit, value); }
        }

        private bool m_scaleToFit;
        [ManuscriptProperty("Scale to fit", Default = false)]
        public bool ScaleToFit
        {
            get { return m_scaleToFit; }
            set { UpdateProperty(ref m_scaleToFit, value); }
        }

        private bool m_useCustomFixedLayout;
        [ManuscriptProperty("Use custom fixed layout", Default = false, IsPinning = true)]
        public bool UseCustomFixedLayout
        {
            get { return m_useCustomFixedLayout; }
            set { UpdateProperty(ref m_useCustomFixedLayout, value); }
        }

        /// <summary>
        /// Header and Footer are separate TextProperties instances assigned in the constructor.
        /// They have no setters, so changing either means editing its contents.
        /// </summary>
        [ManuscriptNestedProperty]
        public TextProperties Header { get; }

        [ManuscriptNestedProperty]
        public TextProperties Footer { get; }

        private bool m_useCustomInnerGridColor;
        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomInnerGridColor
        {
            get { return m_useCustomInnerGridColor; }
            set { UpdateProperty(ref m_useCustomInnerGridColor, value); }
        }
        /// <summary>
        /// Both grid colours start Transparent and are stored without validation.
        /// </summary>
        private Color m_innerGridColor = Colors.Transparent;
        [ManuscriptProperty("InnerGrid color", Default = "Transparent")]
        public Color InnerGridColor
        {
            get { return m_innerGridColor; }
            set { UpdateProperty(ref m_innerGridColor, value); }
        }

        private bool m_useCustomOuterGridColor;
        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomOuterGridColor
        {
            get { return m_useCustomOuterGridColor; }
            set { UpdateProperty(ref m_useCustomOuterGridColor, value); }
        }
        private Color m_outerGridColor = Colors.Transparent;
        [ManuscriptProperty("OuterGrid color", Default = "Transparent")]
        public Color OuterGridColor
        {
            get { return m_outerGridColor; }
            set { UpdateProperty(ref m_outerGridColor, value); }
        }

        private bool m_useCustomInnerGridWidth;
        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomInnerGridWidth
        {
            get { return m_useCustomInnerGridWidth; }
            set { UpdateProperty(ref m_useCustomInnerGridWidth, value); }
        }

        private double m_innerGridWidth;
        [ManuscriptProperty("InnerGrid color", Default = 0)]
        public double InnerGridWidth
        {
            get { return m_innerGridWidth; }
            set
            {
                // Widths start at 0 and follow the spacing rule: negatives and NaN throw, while
                // zero and positive values, infinity included, are stored.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");

                UpdateProperty(ref m_innerGridWidth, value);
            }
        }

        private bool m_useCustomOuterGridWidth;
        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomOuterGridWidth
        {
            get { return m_useCustomOuterGridWidth; }
            set { UpdateProperty(ref m_useCustomOuterGridWidth, value); }
        }

        private double m_outerGridWidth;
        [ManuscriptProperty("OuterGrid color", Default = 0)]
        public double OuterGridWidth
        {
            get { return m_outerGridWidth; }
            set
            {
                // Same check as InnerGridWidth, so -1 throws and 0.75 is stored.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException("value", value, "Must be greater than or equal to zero.");

                UpdateProperty(ref m_outerGridWidth, value);
            }
        }
    }
}
