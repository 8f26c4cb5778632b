/*
 * Describes a page template: much the same page settings as a page item, but without the UseCustom
 * flags. It adds one string source per setting, and the attribute ties each source to a target
 * property by name through VariableTargets. The generic class lets the header, footer and
 * chart-text objects be any TextTemplateProperties and ChartTextTemplateProperties subtype with a
 * parameterless constructor; the non-generic class fixes them to those base types. Margin size and
 * page margin are kept in step with their uniform flags: a non-square size or unequal sides clear
 * the flag, and setting a flag true rewrites the value so all of its parts match.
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
    /// <summary>
    /// Closes the generic form over the base template types, giving one concrete class for the
    /// common case.
    /// </summary>
    public class PageTemplateProperties : PageTemplateProperties<TextTemplateProperties, ChartTextTemplateProperties>
    {
        public PageTemplateProperties()
        {
        }
    }

    /// <summary>
    /// The new() constraints let Header, Footer and ChartText be created in their initializers, so
    /// each template owns its own nested instances from construction on.
    /// </summary>
    [ManuscriptGenerator()]
    public class PageTemplateProperties<TText, TChartText> : PropertyChangedBase
        where TText : TextTemplateProperties, new()
        where TChartText : ChartTextTemplateProperties, new()
    {
        /// <summary>
        /// Zoom starts at 1 and the spacing size at 5 by 5, matching their attribute defaults.
        /// Padding, the grid widths and the page margin start at zero.
        /// </summary>
        private double m_zoomFactor = 1.0d;
        private Size m_marginSize = new Size(5d,5d);
        private double m_padding;
        private bool m_scaleToFit;
        private bool m_fixedLayout;

        private Color m_backgroundColor = Colors.Transparent;

        private Color m_innerGridColor = Colors.Transparent;
        private Color m_outerGridColor = Colors.Transparent;
        private double m_innerGridWidth;
        private double m_outerGridWidth;
        private Thickness m_pageMargin;
        /// <summary>
        /// Both uniform flags start false, so a fresh template does not force equal sides or a
        /// square spacing size until a flag is set.
        /// </summary>
        private bool m_uniformPageMargin;
        private bool m_uniformMarginSize;

        /// <summary>
        /// One optional source string per setting, null until assigned. None is checked here
        /// against its target's value or type.
        /// </summary>
        private string m_zoomFactorSource;
        private string m_marginSource;
        private string m_marginSizeSource;
        private string m_uniformMarginSizeSource;
        private string m_paddingSource;
        private string m_pageMarginSource;
        private string m_uniformPageMarginSource;
        private string m_backgroundColorSource;
        private string m_scaleToFitSource;
        private string m_fixedLayoutSource;
        private string m_innerGridColorSource;
        private string m_innerGridWidthSource;
        private string m_outerGridColorSource;
        private string m_outerGridWidthSource;

        [ManuscriptProperty("Zoom factor", Default = 1.0d)]
        public double ZoomFactor
        {
            get { return m_zoomFactor; }
            set
            {
                // Rejects zero, negatives and NaN, since the negated test is true for any NaN.
                if (!(value > 0d))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, "Must be greater than zero.");
                }
                UpdateProperty(ref m_zoomFactor, value);
            }
        }

        [ManuscriptProperty("Spacing", Default = 5.0d)]
        public double Margin
        {
            // Derived rather than stored. With uniform spacing it reports the width of MarginSize,
            // e.g. 8 for a size of 8 by 8; otherwise it reports 1 whatever the size is.
            get { return m_uniformMarginSize ? m_marginSize.Width : (double)1; }
            set
            {
            }
        }

        [ManuscriptProperty("Spacing in Size", Default = "5,5")]
        public Size MarginSize
        {
            get { return m_marginSize; }
            set
            {
                if (value.Width < 0 || value.Height < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                // The size is stored before the flag is touched. A non-square size such as 4 by 6
                // is kept, and then UniformMarginSize is cleared.
                UpdateProperty(ref m_marginSize, value);
                // A square size leaves the flag as it is. This is what ends the round trip when
                // UniformMarginSize writes a square size back through this setter.
                if (value.Width != value.Height)
                {
                    UniformMarginSize = false;
                }
            }
        }

        [ManuscriptProperty("Use uniform spacing", Default = true)]
        public bool UniformMarginSize
        {
            get { return m_uniformMarginSize; }
            set
            {
                // Only turning the flag on reshapes the size; turning it off leaves MarginSize as
                // it was.
                UpdateProperty(ref m_uniformMarginSize, value);
                if (value)
                {
                    // Width wins: a size of 4 by 6 becomes 4 by 4. Because the new size is square,
                    // the MarginSize setter does not clear the flag again.
                    MarginSize = new Size(MarginSize.Width,MarginSize.Width);
                }
            }
        }

        [ManuscriptProperty("Padding", Default = 0.0d)]
        public double Padding
        {
            get { return m_padding; }
            set
            {
                // Zero, the starting value, is allowed; negatives and NaN throw.
                if (!(value >= 0))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                UpdateProperty(ref m_padding, value);
            }
        }

        [ManuscriptProperty("Margin", Default = "0.0")]
        public Thickness PageMargin
        {
            get { return m_pageMargin; }
            set
            {
                // Any negative side throws before anything is stored. A NaN side is not caught
                // here, because NaN < 0 is false.
                if (value.Bottom < 0 || value.Left < 0 || value.Top < 0 || value.Right < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                // True only for a NaN side, which is replaced by a zero thickness on all four
                // sides.
                if (!(value.Bottom >= 0) || !(value.Left >= 0) || !(value.Top >= 0) || !(value.Right >= 0))
                {
                    UpdateProperty(ref m_pageMargin, new Thickness(0));
                }
                else
                {
                    UpdateProperty(ref m_pageMargin, value);

                }
                // The three comparisons chain Bottom to Left to Right to Top, so together they
                // hold only when all four sides are equal. Thickness(2, 2, 2, 3) fails the last
                // comparison and clears UniformPageMargin.
                if (value.Bottom != value.Left || value.Left != value.Right || value.Right != value.Top)
                {
                    UniformPageMargin = false;
                }
            }
        }

        [ManuscriptProperty("Uniform margin", Default = true)]
        public bool UniformPageMargin
        {
            get { return m_uniformPageMargin; }
            set
            {
                UpdateProperty(ref m_uniformPageMargin, value);
                if (value)
                {
                    // Left is copied to every side, so (3, 1, 4, 1) becomes (3, 3, 3, 3). The
                    // sides are then equal, so the PageMargin setter does not clear the flag and
                    // the two setters do not keep calling each other.
                    PageMargin = new Thickness(PageMargin.Left);
                }
            }
        }

        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        [ManuscriptProperty("Scale to fit", Default = false)]
        public bool ScaleToFit
        {
            get { return m_scaleToFit; }
            set { UpdateProperty(ref m_scaleToFit, value); }
        }

        /// <summary>
        /// A plain flag with no side effects, unlike the two uniform flags above.
        /// </summary>
        [ManuscriptProperty("Fixed layout", Default = false)]
        public bool FixedLayout
        {
            get { return m_fixedLayout; }
            set { UpdateProperty(ref m_fixedLayout, value); }
        }

        /// <summary>
        /// Get-only with an initializer, so the nested object is created per template and can be
        /// edited but not swapped.
        /// </summary>
        [ManuscriptNestedProperty()]
        public TText Header { get; } = new TText();

        [ManuscriptNestedProperty()]
        public TText Footer { get; } = new TText();

        [ManuscriptNestedProperty()]
        public TChartText ChartText { get; } = new TChartText();

        [ManuscriptProperty("Inner grid color", Default = "Transparent")]
        public Color InnerGridColor
        {
            get { return m_innerGridColor; }
            set { UpdateProperty(ref m_innerGridColor, value); }
        }

        [ManuscriptProperty("Inner grid width", Default = 0)]
        public double InnerGridWidth
        {
            get { return m_innerGridWidth; }
            set
            {
                // Same non-negative rule as the other widths: zero passes, while negatives and NaN
                // throw.
                if (!(value >= 0))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                UpdateProperty(ref m_innerGridWidth, value);
            }
        }

        [ManuscriptProperty("Outer grid color", Default = "Transparent")]
        public Color OuterGridColor
        {
            get { return m_outerGridColor; }
            set { UpdateProperty(ref m_outerGridColor, value); }
        }

        [ManuscriptProperty("Outer grid width", Default = 0)]
        public double OuterGridWidth
        {
            get { return m_outerGridWidth; }
            set
            {
                if (!(value >= 0))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        "Must be greater than or equal to zero.");
                }
                UpdateProperty(ref m_outerGridWidth, value);
            }
        }

	/// <summary>
	/// Each source names its target in VariableTargets as a plain string. Renaming a target
	/// property therefore leaves that string pointing at the old name.
	/// </summary>
	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "ZoomFactor"})]
	public string ZoomFactorSource {
	    get { return m_zoomFactorSource; }
	    set { UpdateProperty(ref m_zoomFactorSource, value); }
	}

	/// <summary>
	/// Targets Margin, whose value comes from MarginSize and the uniform flag rather than from a
	/// field of its own.
	/// </summary>
	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "Margin"})]
	public string MarginSource {
	    get { return m_marginSource; }
	    set { UpdateProperty(ref m_marginSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "MarginSize"})]
	public string MarginSizeSource {
	    get { return m_marginSizeSource; }
	    set { UpdateProperty(ref m_marginSizeSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "UniformMarginSize"})]
	public string UniformMarginSizeSource {
	    get { return m_uniformMarginSizeSource; }
	    set { UpdateProperty(ref m_uniformMarginSizeSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "Padding"})]
	public string PaddingSource {
	    get { return m_paddingSource; }
	    set { UpdateProperty(ref m_paddingSource, value); }
	}

	/// <summary>
	/// Targets PageMargin; setting a source string does not itself change the margin or its uniform
	/// flag.
	/// </summary>
	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "PageMargin"})]
	public string PageMarginSource {
	    get { return m_pageMarginSource; }
	    set { UpdateProperty(ref m_pageMarginSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "UniformPageMargin"})]
	public string UniformPageMarginSource {
	    get { return m_uniformPageMarginSource; }
	    set { UpdateProperty(ref m_uniformPageMarginSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "BackgroundColor"})]
	public string BackgroundColorSource {
	    get { return m_backgroundColorSource; }
	    set { UpdateProperty(ref m_backgroundColorSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "ScaleToFit"})]
	public string ScaleToFitSource {
	    get { return m_scaleToFitSource; }
	    set { UpdateProperty(ref m_scaleToFitSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "FixedLayout"})]
	public string FixedLayoutSource {
	    get { return m_fixedLayoutSource; }
	    set { UpdateProperty(ref m_fixedLayoutSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "InnerGridColor"})]
	public string InnerGridColorSource {
	    get { return m_innerGridColorSource; }
	    set { UpdateProperty(ref m_innerGridColorSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "InnerGridWidth"})]
	public string InnerGridWidthSource {
	    get { return m_innerGridWidthSource; }
	    set { UpdateProperty(ref m_innerGridWidthSource, value); }
	}

	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "OuterGridColor"})]
	public string OuterGridColorSource {
	    get { return m_outerGridColorSource; }
	    set { UpdateProperty(ref m_outerGridColorSource, value); }
	}

	/// <summary>
	/// Like the other sources, stored without checking that it is non-empty or refers to anything.
	/// </summary>
	[ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new[] { "OuterGridWidth"})]
	public string OuterGridWidthSource {
	    get { return m_outerGridWidthSource; }
	    set { UpdateProperty(ref m_outerGridWidthSource, value); }
	}
    }
}
