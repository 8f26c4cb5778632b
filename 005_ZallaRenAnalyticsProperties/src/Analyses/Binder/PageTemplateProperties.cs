#nullable enable

using System;
using System.Windows;
using System.Windows.Media;

using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    /// <summary>
    ///   A property structure of <see cref="PageTemplateProperties"/> that are used to specify the
    ///   appearance of a analysis channel on a analysis channel presenter.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class PageTemplateProperties :
        PropertyChangedBase, IGeneratedApplyProperties<PageTemplateProperties>
    {
        #region Fields

        /// <summary>
        ///  Holds the <see cref="ZoomFactor"/> property value.
        /// </summary>
        private double m_zoomFactor = 1.0;

        /// <summary>
        ///  Holds the <see cref="Padding"/> property value.
        /// </summary>
        private double m_padding;

        /// <summary>
        ///  Holds the <see cref="ScaleToFit"/> property value.
        /// </summary>
        private bool m_scaleToFit;

        /// <summary>
        ///  Holds the <see cref="FixedLayout"/> property value.
        /// </summary>
        private bool m_fixedLayout;

        /// <summary>
        ///  Holds the <see cref="InnerGridWidth"/> property value.
        /// </summary>
        private double m_innerGridWidth;

        /// <summary>
        ///  Holds the <see cref="OuterGridWidth"/> property value.
        /// </summary>
        private double m_outerGridWidth;

        /// <summary>
        ///  Holds the <see cref="MarginSize"/> property value.
        /// </summary>
        private Size m_marginSize = new Size(5, 5);

        /// <summary>
        ///  Holds the <see cref="PageMargin"/> property value.
        /// </summary>
        private Thickness m_pageMargin;

        /// <summary>
        ///  Holds the <see cref="UniformPageMargin"/> property value.
        /// </summary>
        private bool m_uniformPageMargin = true;

        /// <summary>
        ///  Holds the <see cref="UniformMarginSize"/> property value.
        /// </summary>
        private bool m_uniformMarginSize = true;

        /// <summary>
        ///  Holds the <see cref="BackgroundColor"/> property value.
        /// </summary>
        private Color m_backgroundColor = Colors.Transparent;

        /// <summary>
        ///  Holds the <see cref="InnerGridColor"/> property value.
        /// </summary>
        private Color m_innerGridColor = Colors.Transparent;

        /// <summary>
        ///  Holds the <see cref="OuterGridColor"/> property value.
        /// </summary>
        private Color m_outerGridColor = Colors.Transparent;

        /// <summary>
        ///  Holds the <see cref="ZoomFactorSource"/> property value.
        /// </summary>
        private string? m_zoomFactorSource;

        /// <summary>
        ///  Holds the <see cref="MarginSizeSource"/> property value.
        /// </summary>
        private string? m_marginSizeSource;

        /// <summary>
        ///  Holds the <see cref="UniformMarginSizeSource"/> property value.
        /// </summary>
        private string? m_uniformMarginSizeSource;

        /// <summary>
        ///  Holds the <see cref="PaddingSource"/> property value.
        /// </summary>
        private string? m_paddingSource;

        /// <summary>
        ///  Holds the <see cref="PageMarginSource"/> property value.
        /// </summary>
        private string? m_pageMarginSource;

        /// <summary>
        ///  Holds the <see cref="UniformPageMarginSource"/> property value.
        /// </summary>
        private string? m_uniformPageMarginSource;

        /// <summary>
        ///  Holds the <see cref="BackgroundColorSource"/> property value.
        /// </summary>
        private string? m_backgroundColorSource;

        /// <summary>
        ///  Holds the <see cref="ScaleToFitSource"/> property value.
        /// </summary>
        private string? m_scaleToFitSource;

        /// <summary>
        ///  Holds the <see cref="FixedLayoutSource"/> property value.
        /// </summary>
        private string? m_fixedLayoutSource;

        /// <summary>
        ///  Holds the <see cref="InnerGridColorSource"/> property value.
        /// </summary>
        private string? m_innerGridColorSource;

        /// <summary>
        ///  Holds the <see cref="InnerGridWidthSource"/> property value.
        /// </summary>
        private string? m_innerGridWidthSource;

        /// <summary>
        ///  Holds the <see cref="OuterGridColorSource"/> property value.
        /// </summary>
        private string? m_outerGridColorSource;

        /// <summary>
        ///  Holds the <see cref="OuterGridWidthSource"/> property value.
        /// </summary>
        private string? m_outerGridWidthSource;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="PageTemplateProperties"/> class.
        /// </summary>
        public PageTemplateProperties()
            : this(new TextTemplateProperties(),
                   new TextTemplateProperties(),
                   new ChartTextTemplateProperties())
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="PageTemplateProperties"/> class.
        /// </summary>
        /// <param name="headerTemplate">
        ///   Property forming the story page header.
        /// </param>
        /// <param name="footerTemplate">
        ///   Property forming the story page footer.
        /// </param>
        /// <param name="chartTextTemplate">
        ///   Property forming the story page chart text annotations.
        /// </param>
        protected PageTemplateProperties(
            TextTemplateProperties headerTemplate,
            TextTemplateProperties footerTemplate,
            ChartTextTemplateProperties chartTextTemplate)
        {
            // The nested templates are assigned once here and never replaced. Their own properties
            // change in place, so callers can keep a reference to them.
            Header = headerTemplate;
            Footer = footerTemplate;
            ChartText = chartTextTemplate;

            // A page margin supplied by a document variable can have any shape, so giving it a
            // source turns uniform margins off. Clearing the source back to null does not turn
            // them on again. The callback reads the field because it runs after the source has
            // already been stored.
            Observe(nameof(PageMarginSource), () =>
            {
                if (m_pageMarginSource != null)
                    UniformPageMargin = false;
            });
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the zoom factor of the presenter when displaying documents.
        /// </summary>
        /// <remarks>
        /// Setting a non-positive value sets the zoom factor to 1.
        /// </remarks>
        [ManuscriptProperty("Zoom factor")]
        public double ZoomFactor
        {
            get => m_zoomFactor;
            set
            {
                // Setting the same value again returns early, so no change notifications are
                // raised.
                if (value == m_zoomFactor)
                    return;

                // Zero and negative zoom factors fall back to 1 instead of throwing. For example,
                // -2 and 0 both give a zoom factor of 1.
                if (value <= 0)
                    m_zoomFactor = 1;
                else
                    m_zoomFactor = value;

                // ActualZoomFactor reads through to ZoomFactor, so bindings on it must be told
                // about the change as well.
                OnPropertyChanged(nameof(ZoomFactor));
                OnPropertyChanged(nameof(ActualZoomFactor));
            }
        }

        /// <summary>
        ///  Gets or sets the zoom factor through <see cref="ZoomFactor"/>, rejecting negative values.
        /// </summary>
        public double ActualZoomFactor
        {
            get => ZoomFactor;
            set
            {
                // Zero is allowed here and is passed on to ZoomFactor, which stores 1 for it. Only
                // negative values raise an exception.
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(value), value, "Must be greater than zero.");

                ZoomFactor = value;
                // ZoomFactor already raises this notification when the value changes. This line
                // raises it again, and also raises it when the value is unchanged.
                OnPropertyChanged(nameof(ActualZoomFactor));
            }
        }

        /// <summary>
        ///   Gets or sets the minimum amount of whitespace between two views Width equals horizontal margin,
        ///   Height equals vertical margin. These values are in addition to <see cref="PageTemplateProperties.PageMargin"/>s.
        /// </summary>
        /// <value>
        ///   The default value is 5 by 5.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">
        ///   The property is set to an invalid value of <see cref="Size"/>.
        ///   Valid values are only doubles greater than or equal to zero.
        /// </exception>
        [ManuscriptProperty("Spacing in Size", Default = "5,5")]
        public Size MarginSize
        {
            get => m_marginSize;
            set
            {
                // Negative widths or heights are rejected before anything is stored, so the
                // previous spacing is kept when this throws.
                if ((value.Width < 0.0) || (value.Height < 0.0))
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");

                UpdateProperty(ref m_marginSize, value);

                // This tests the incoming value after it has been stored. Any non-square spacing
                // turns uniform spacing off, while a square value never turns it on.
                if (value.Width != value.Height)
                    UniformMarginSize = false;
            }
        }

        /// <summary>
        ///   Gets or set a value indicating whether or not <see cref="MarginSize"/> should be
        ///   forced to have the same width and height.
        /// </summary>
        /// <remarks>
        ///   Setting the <see cref="MarginSize"/> to a non-uniform size will automatically set the
        ///   uniform property to <see langword="false"/>. The opposite does not happen. Setting the
        ///   uniform property to <see langword="true"/> will update the <see cref="MarginSize"/> by
        ///   setting <see cref="MarginSize"/>.Height to the value of <see cref="MarginSize"/>.Width.
        /// </remarks>
        [ManuscriptProperty("Use uniform spacing", Default = true)]
        public bool UniformMarginSize
        {
            get => m_uniformMarginSize;
            set
            {
                // The flag is stored before MarginSize is changed, so a later reset from the
                // MarginSize setter is the final value.
                UpdateProperty(ref m_uniformMarginSize, value);

                // Width is the side that wins, so a spacing of 8 by 3 becomes 8 by 8. Because the
                // new size is square, the MarginSize setter does not clear this flag again.
                if (value)
                    MarginSize = new Size(MarginSize.Width, MarginSize.Width);
            }
        }

        /// <summary>
        ///  Gets or sets the padding of the page.
        /// </summary>
        [ManuscriptProperty("Padding", Default = 0.0)]
        public double Padding
        {
            get => m_padding;
            set
            {
                // This is written as a negated comparison so that NaN is rejected along with
                // negative values, because NaN >= 0 is false. Positive infinity is still accepted.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");

                UpdateProperty(ref m_padding, value);
            }
        }

        /// <summary>
        ///  Gets or sets the margin of the page.
        /// </summary>
        [ManuscriptProperty("Margin", Default = "0.0")]
        public Thickness PageMargin
        {
            get => m_pageMargin;
            set
            {
                // Negative sides throw before the margin is stored, so the previous margin is
                // kept.
                if ((value.Bottom < 0) ||
                    (value.Left < 0) ||
                    (value.Top < 0) ||
                    (value.Right < 0))
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");

                // The check above lets NaN sides through, because every comparison with NaN is
                // false. This second test catches them, and a margin with any NaN side is stored
                // as a zero thickness on all four sides instead of raising an exception.
                if (!(value.Bottom >= 0.0) ||
                    !(value.Left >= 0.0) ||
                    !(value.Top >= 0.0) ||
                    !(value.Right >= 0.0))
                {
                    UpdateProperty(ref m_pageMargin, new Thickness(0.0));
                }
                else
                {
                    UpdateProperty(ref m_pageMargin, value);
                }

                // This compares the value the caller passed, not the stored one. A NaN side makes
                // every comparison unequal, so it always clears UniformPageMargin even though the
                // stored margin was zeroed. A uniform value, such as the one UniformPageMargin
                // writes, leaves the flag alone, so the two setters do not undo each other.
                if ((value.Bottom != value.Left) ||
                    (value.Left != value.Right) ||
                    (value.Right != value.Top))
                    UniformPageMargin = false;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether <see cref="PageTemplateProperties.PageMargin"/> have
        ///   the same value for all sides.
        /// </summary>
        /// <remarks>
        ///   Setting the <see cref="PageTemplateProperties.PageMargin"/> to a non-uniform size or
        ///   setting <see cref="PageMarginSource"/> will automatically set the uniform property to
        ///   <see langword="false"/>. The opposite does not happen. Setting the uniform property to
        ///   <see langword="true"/> will update the <see cref="PageTemplateProperties.PageMargin"/> by
        ///   setting all sides to the value of <see cref="PageTemplateProperties.PageMargin"/>.Left.
        /// </remarks>
        [ManuscriptProperty("Uniform margin", Default = true)]
        public bool UniformPageMargin
        {
            get => m_uniformPageMargin;
            set
            {
                // The flag is stored before PageMargin is rewritten. When PageMargin calls back
                // and sets it to false, that later write wins.
                UpdateProperty(ref m_uniformPageMargin, value);

                // This reads PageMargin.Left before the new thickness is built, so
                // Thickness(5,1,2,3) becomes 5 on every side. The resulting uniform thickness
                // passes the equality check in the PageMargin setter, so the flag set above stays
                // true.
                if (value)
                    PageMargin = new Thickness(PageMargin.Left);
            }
        }

        /// <summary>
        ///   Gets or sets the background color.
        /// </summary>
        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get => m_backgroundColor;
            // Colours are stored without validation. Transparent is the default for the background
            // and for both grids.
            set => UpdateProperty(ref m_backgroundColor, value);
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the content is scaled to fit the presenter.
        /// </summary>
        [ManuscriptProperty("Scale to fit", Default = false)]
        public bool ScaleToFit
        {
            get => m_scaleToFit;
            set => UpdateProperty(ref m_scaleToFit, value);
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the presenter uses a fixed layout.
        /// </summary>
        [ManuscriptProperty("Fixed layout", Default = false)]
        public bool FixedLayout
        {
            get => m_fixedLayout;
            set => UpdateProperty(ref m_fixedLayout, value);
        }

        /// <summary>
        ///   Gets the properties of the story page header presenter.
        /// </summary>
        /// <value>
        ///   A <see cref="TextTemplateProperties"/> containing the story page header
        ///   presenter.
        /// </value>
        [ManuscriptNestedProperty]
        public TextTemplateProperties Header { get; }

        /// <summary>
        ///   Gets the properties of the story page footer presenter.
        /// </summary>
        /// <value>
        ///   A <see cref="TextTemplateProperties"/> containing the story page footer
        ///   presenter.
        /// </value>
        [ManuscriptNestedProperty]
        public TextTemplateProperties Footer { get; }

        /// <summary>
        ///   Gets the properties of the story page chart text annotations.
        /// </summary>
        /// <value>
        ///   A <see cref="ChartTextTemplateProperties"/> containing the story page chart text
        ///   annotations.
        /// </value>
        [ManuscriptNestedProperty]
        public ChartTextTemplateProperties ChartText { get; }

        /// <summary>
        ///   Gets or sets the inner grid color.
        /// </summary>
        [ManuscriptProperty("Inner grid color", Default = "Transparent")]
        public Color InnerGridColor
        {
            get => m_innerGridColor;
            // A transparent inner grid colour, which is the default, draws nothing visible
            // whatever the width.
            set => UpdateProperty(ref m_innerGridColor, value);
        }

        /// <summary>
        ///   Gets or sets the inner grid width.
        /// </summary>
        [ManuscriptProperty("Inner grid width", Default = 0)]
        public double InnerGridWidth
        {
            get => m_innerGridWidth;
            set
            {
                // NaN and negative widths both fail the negated comparison and throw. The previous
                // width is kept when this throws.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");

                UpdateProperty(ref m_innerGridWidth, value);
            }
        }

        /// <summary>
        ///   Gets or sets the outer grid color.
        /// </summary>
        [ManuscriptProperty("Outer grid color", Default = "Transparent")]
        public Color OuterGridColor
        {
            get => m_outerGridColor;
            // A transparent outer grid colour, which is the default, draws nothing visible
            // whatever the width.
            set => UpdateProperty(ref m_outerGridColor, value);
        }

        /// <summary>
        ///   Gets or sets the outer grid width.
        /// </summary>
        [ManuscriptProperty("Outer grid width", Default = 0)]
        public double OuterGridWidth
        {
            get => m_outerGridWidth;
            set
            {
                // This is the same rule as for the inner grid width: NaN and negative values
                // throw, and zero is allowed.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");

                UpdateProperty(ref m_outerGridWidth, value);
            }
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="ZoomFactor"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ZoomFactor) })]
        public string? ZoomFactorSource
        {
            get => m_zoomFactorSource;
            // Each source only names the document variable that supplies the target property.
            // Storing a name here does not touch the target's current value.
            set => SetProperty(ref m_zoomFactorSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="MarginSize"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MarginSize) })]
        public string? MarginSizeSource
        {
            get => m_marginSizeSource;
            // A value supplied through this variable still passes the MarginSize validation, so
            // negative sizes throw.
            set => SetProperty(ref m_marginSizeSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="UniformMarginSize"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(UniformMarginSize) })]
        public string? UniformMarginSizeSource
        {
            get => m_uniformMarginSizeSource;
            // A variable bound here drives UniformMarginSize. Setting that flag to true squares
            // the spacing to its width.
            set => SetProperty(ref m_uniformMarginSizeSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="Padding"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Padding) })]
        public string? PaddingSource
        {
            get => m_paddingSource;
            set => SetProperty(ref m_paddingSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="PageMargin"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PageMargin) })]
        public string? PageMarginSource
        {
            get => m_pageMarginSource;
            // Setting a non-null name here also clears UniformPageMargin through the observer
            // registered in the constructor.
            set => SetProperty(ref m_pageMarginSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="UniformPageMargin"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(UniformPageMargin) })]
        public string? UniformPageMarginSource
        {
            get => m_uniformPageMarginSource;
            // A variable bound here drives UniformPageMargin. Setting that flag to true copies the
            // left margin to all sides.
            set => SetProperty(ref m_uniformPageMarginSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="BackgroundColor"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BackgroundColor) })]
        public string? BackgroundColorSource
        {
            get => m_backgroundColorSource;
            set => SetProperty(ref m_backgroundColorSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="ScaleToFit"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ScaleToFit) })]
        public string? ScaleToFitSource
        {
            get => m_scaleToFitSource;
            set => SetProperty(ref m_scaleToFitSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="FixedLayout"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(FixedLayout) })]
        public string? FixedLayoutSource
        {
            get => m_fixedLayoutSource;
            set => SetProperty(ref m_fixedLayoutSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="InnerGridColor"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(InnerGridColor) })]
        public string? InnerGridColorSource
        {
            get => m_innerGridColorSource;
            set => SetProperty(ref m_innerGridColorSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="InnerGridWidth"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(InnerGridWidth) })]
        public string? InnerGridWidthSource
        {
            get => m_innerGridWidthSource;
            set => SetProperty(ref m_innerGridWidthSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="OuterGridColor"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(OuterGridColor) })]
        public string? OuterGridColorSource
        {
            get => m_outerGridColorSource;
            set => SetProperty(ref m_outerGridColorSource, value);
        }

        /// <summary>
        ///   Gets or sets a <see cref="string"/> denoting which document variable to use for supplying the value
        ///   of the <see cref="OuterGridWidth"/> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(OuterGridWidth) })]
        public string? OuterGridWidthSource
        {
            get => m_outerGridWidthSource;
            set => SetProperty(ref m_outerGridWidthSource, value);
        }

        #endregion
    }
}
