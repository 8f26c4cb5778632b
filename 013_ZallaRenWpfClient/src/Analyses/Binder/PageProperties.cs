/*
 * Holds the page-level settings of a binder page item: layout mode, zoom, spacing, margins,
 * background, scaling and grid lines, plus nested header, footer and chart-text settings. Most
 * values come in pairs: a UseCustom flag marked IsPinning in its ManuscriptProperty attribute, and
 * the value it sits beside. Every setter hands its field to UpdateProperty from the base class.
 * Numeric setters check their range first and throw ArgumentOutOfRangeException before anything is
 * stored, so a rejected value leaves the old one in place. Accept lets a visitor reach the
 * overload of Visit written for PageProperties.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Data;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class PageProperties : BinderItemGroupPropertiesBase
    {
        /// <summary>
        /// Initial values mirror the Default given in each property's attribute where there is one:
        /// Pagination, zoom 1, spacing 5, padding 5, uniform flags true.
        /// </summary>
        private LayoutMode m_layoutMode = LayoutMode.Pagination;
        private double m_zoomFactor = 1.0d;
        private bool m_useCustomZoomFactor;
        private double m_margin = 5.0d;
        private bool m_useCustomMargin;
        /// <summary>
        /// No Default is declared for this property, so only this initializer decides the starting
        /// size of 5 by 5.
        /// </summary>
        private Size m_marginSize = new Size(5d,5d);
        private double m_padding = 5.0d;
        private bool m_useCustomPadding;
        private Color m_backgroundColor = Colors.Transparent;
        private bool m_useCustomBackgroundColor;
        private bool m_useCustomScaleToFit;
        private bool m_scaleToFit;
        /// <summary>
        /// Left at the struct default, so all four sides start at zero, the same as the attribute's
        /// "0.0".
        /// </summary>
        private Thickness m_pageMargin;
        private bool m_useCustomPageMargin;
        private bool m_uniformPageMargin = true;
        private bool m_uniformMarginSize = true;
        private bool m_useCustomFixedLayout;

        /// <summary>
        /// Grid colors start transparent and grid widths at zero, matching their declared defaults.
        /// </summary>
        private Color m_innerGridColor = Colors.Transparent;
        private bool m_useCustomInnerGridColor;
        private Color m_outerGridColor = Colors.Transparent;
        private bool m_useCustomOuterGridColor;
        private double m_innerGridWidth;
        private bool m_useCustomInnerGridWidth;
        private double m_outerGridWidth;
        private bool m_useCustomOuterGridWidth;

        /// <summary>
        /// Creates fresh header, footer and chart-text objects, so no two PageProperties built this
        /// way share nested settings.
        /// </summary>
        public PageProperties()
            : this(new TextProperties(), new TextProperties(), new ChartTextProperties())
        {
        }

        /// <summary>
        /// Lets a derived type pass in its own nested objects. They are stored as given with no
        /// null check, and the get-only properties cannot be reassigned afterwards. ItemType is
        /// fixed to Page here, so every construction path marks the item as a page.
        /// </summary>
        protected PageProperties(TextProperties header, TextProperties footer, ChartTextProperties chartText)
        {
            ItemType = BinderItemType.Page;
            Header = header;
            Footer = footer;
            ChartText = chartText;
        }
        /// <summary>
        /// Double dispatch: the compile-time type of this is PageProperties, so the visitor's
        /// overload for that type is the one called.
        /// </summary>
        public override void Accept(ItemPropertiesVisitor visitor)
        {
            visitor.Visit(this);
        }
        [ManuscriptProperty("Page layout mode", Default = LayoutMode.Pagination)]
        public LayoutMode LayoutMode
        {
            get { return m_layoutMode; }
            set { UpdateProperty(ref m_layoutMode, value); }
        }
        [ManuscriptNestedProperty()]
        public ChartTextProperties ChartText { get; }

        [ManuscriptProperty("Use custom zoom factor", Default = false, IsPinning = true)]
        public bool UseCustomZoomFactor
        {
            get { return m_useCustomZoomFactor; }
            set { UpdateProperty(ref m_useCustomZoomFactor, value); }
        }

        [ManuscriptProperty("Zoom factor",Default=1.0d)]
        public double ZoomFactor
        {
            get { return m_zoomFactor; }
            set
            {
                // Written as a negated greater-than so that NaN is rejected too, since every
                // comparison with NaN is false. Zero and -1 throw; 0.25 is stored.
                if (!(value > 0d))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, "Must be greater than zero.");
                }
                UpdateProperty(ref m_zoomFactor, value);
            }
        }
                
        [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }

        [ManuscriptProperty("Spacing",Default=5.0d)]
        public double Margin
        {
            get { return m_margin; }
            set
            {
                // Accepts zero but rejects negatives and NaN: 0 is stored, while -0.5 throws.
                if (!(value >= 0))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                UpdateProperty(ref m_margin, value);
            }
        }

        [ManuscriptProperty("Spacing in Size")]
        public Size MarginSize
        {
            get { return m_marginSize; }
            set
            {
                // Each dimension is checked separately, and a failed check throws before
                // UpdateProperty, so the previous size stays.
                if (value.Width < 0 || value.Height < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                UpdateProperty(ref m_marginSize, value);
            }
        }

        [ManuscriptProperty("Use uniform margin",Default=true)]
        public bool UniformMarginSize
        {
            // Unlike the template class, this flag is stored on its own; setting it true does not
            // make MarginSize square.
            get { return m_uniformMarginSize; }
            set { UpdateProperty(ref m_uniformMarginSize, value); }
        }

        /// <summary>
        /// The display name here differs from what the field and property hold. The field starts
        /// at 5, matching the declared Default.
        /// </summary>
        [ManuscriptProperty("Use custom spacing", Default = false, IsPinning = true)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { UpdateProperty(ref m_useCustomPadding, value); }
        }

        [ManuscriptProperty("Spacing",Default=5.0d)]
        public double Padding
        {
            get { return m_padding; }
            set
            {
                // Same range rule as Margin: zero is allowed, while negatives and NaN throw.
                if (!(value >= 0))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                UpdateProperty(ref m_padding, value);
            }
        }

        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomPageMargin
        {
            get { return m_useCustomPageMargin; }
            set { UpdateProperty(ref m_useCustomPageMargin, value); }
        }

        [ManuscriptProperty("Margin", Default = "0.0")]
        public Thickness PageMargin
        {
            get { return m_pageMargin; }
            set
            {
                // Rejects any side below zero. A NaN side gets past this test, because NaN < 0 is
                // false.
                if (value.Bottom < 0 || value.Left < 0 || value.Top < 0 || value.Right < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                // Only a NaN side can make this true, since negative sides have already thrown.
                // Such a value is replaced by zero on every side, e.g. (NaN, 2, 2, 2) is stored as
                // (0, 0, 0, 0).
                if (!(value.Bottom >= 0) || !(value.Left >= 0) || !(value.Top >= 0) || !(value.Right >= 0))
                {
                    UpdateProperty(ref m_pageMargin, new Thickness(0));
                }
                else
                {
                    UpdateProperty(ref m_pageMargin, value);

                }
            }
        }

        [ManuscriptProperty("Uniform margin", Default = true)]
        public bool UniformPageMargin
        {
            // Stored on its own; PageMargin is not rewritten when this turns true.
            get { return m_uniformPageMargin; }
            set { UpdateProperty(ref m_uniformPageMargin, value); }
        }

        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomBackgroundColor
        {
            get { return m_useCustomBackgroundColor; }
            set { UpdateProperty(ref m_useCustomBackgroundColor, value); }
        }

        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            // No validation: any color, including a fully transparent one, is stored as given.
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        [ManuscriptProperty("Use custom scale to fit", Default = false, IsPinning = true)]
        public bool UseCustomScaleToFit
        {
            get { return m_useCustomScaleToFit; }
            set { UpdateProperty(ref m_useCustomScaleToFit, value); }
        }

        [ManuscriptProperty("Scale to fit", Default = false)]
        public bool ScaleToFit
        {
            get { return m_scaleToFit; }
            set { UpdateProperty(ref m_scaleToFit, value); }
        }

        [ManuscriptProperty("Use custom fixed layout", Default = false, IsPinning = true)]
        public bool UseCustomFixedLayout
        {
            get { return m_useCustomFixedLayout; }
            set { UpdateProperty(ref m_useCustomFixedLayout, value); }
        }

        /// <summary>
        /// Get-only; the instance comes from the constructor and is edited in place rather than
        /// replaced, and the same holds for Footer and ChartText.
        /// </summary>
        [ManuscriptNestedProperty()]
        public TextProperties Header { get; }

        [ManuscriptNestedProperty()]
        public TextProperties Footer { get; }
        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomInnerGridColor
        {
            get { return m_useCustomInnerGridColor; }
            set { UpdateProperty(ref m_useCustomInnerGridColor, value); }
        }

        [ManuscriptProperty("InnerGrid color", Default = "Transparent")]
        public Color InnerGridColor
        {
            get { return m_innerGridColor; }
            set { UpdateProperty(ref m_innerGridColor, value); }
        }
        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomOuterGridColor
        {
            get { return m_useCustomOuterGridColor; }
            set { UpdateProperty(ref m_useCustomOuterGridColor, value); }
        }

        [ManuscriptProperty("OuterGrid color", Default = "Transparent")]
        public Color OuterGridColor
        {
            get { return m_outerGridColor; }
            set { UpdateProperty(ref m_outerGridColor, value); }
        }

        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomInnerGridWidth
        {
            get { return m_useCustomInnerGridWidth; }
            set { UpdateProperty(ref m_useCustomInnerGridWidth, value); }
        }

        [ManuscriptProperty("InnerGrid color", Default = 0)]
        public double InnerGridWidth
        {
            get { return m_innerGridWidth; }
            set
            {
                // Zero is allowed and is the starting value; a negative or NaN width throws and
                // the old width stays.
                if (!(value >= 0))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                UpdateProperty(ref m_innerGridWidth, value);
            }
        }

        [ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
        public bool UseCustomOuterGridWidth
        {
            get { return m_useCustomOuterGridWidth; }
            set { UpdateProperty(ref m_useCustomOuterGridWidth, value); }
        }

        [ManuscriptProperty("OuterGrid color", Default = 0)]
        public double OuterGridWidth
        {
            get { return m_outerGridWidth; }
            set
            {
                // Checked independently of InnerGridWidth; no ordering rule ties the two widths
                // together.
                if (!(value >= 0))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                UpdateProperty(ref m_outerGridWidth, value);
            }
        }
    }
}
