using ZallaRen.Common;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    /// <summary>
    /// Additional properties to describe the appearance of a border added to a template.
    /// </summary>
    public partial class BorderTemplateProperties : PropertyChangedBase
    {
        /// <summary>
        /// Loading replaces this only when the store, a registered default or the "White" fallback
        /// yields a non-null gradient.
        /// </summary>
        private GradientColor m_background = GradientColor.Default;

        /// <summary>
        /// Gets or sets the background gradient.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White"),
            ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(BackgroundColor), TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get => m_background;
            set => UpdateProperty(ref m_background, value);
        }

        /// <summary>
        /// Mirrors the start color of Background for older stored data. When loading, it is passed
        /// to GradientColor.ApplyLegacy together with Background.
        /// </summary>
        private Color m_backgroundColor = Colors.White;

        /// <summary>
        /// Gets or sets the first color in the background gradient. This property is provided for
        /// compatibility. Use <see cref="Background"/> instead.
        /// </summary>
        [ManuscriptProperty("Background color", ReadOnly = true, Default = "White"),
            JsonIgnore]
        public Color BackgroundColor
        {
            get => m_backgroundColor;
            set => UpdateProperty(ref m_backgroundColor, value);
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [ManuscriptProperty("Border color", Default = "#FF7F7F7F")]
        public Color BorderColor
        {
            get => m_borderColor;
            set => UpdateProperty(ref m_borderColor, value);
        }

        private bool m_uniformMargin = true;

        /// <summary>
        /// Gets or sets a flag indicating whether the same margin is used everywhere.
        /// </summary>
        [ManuscriptProperty("Uniform margin", Default = true)]
        public bool UniformMargin
        {
            get => m_uniformMargin;
            set
            {
                UpdateProperty(ref m_uniformMargin, value);
                // Turning uniform margins on collapses all sides to the left value, so (3,5,7,9)
                // becomes 3 on every side. The resulting equal sides keep the Margin2 setter from
                // clearing the flag again.
                if (value) Margin2 = new Thickness(Margin2.Left);
            }
        }

        private Thickness m_margin = new Thickness(1.0);

        /// <summary>
        /// Gets or sets the uniform margin.
        /// </summary>
        /// <remarks>
        /// The margin defines the distance between any visualisation element and the border.
        /// </remarks>
        [ManuscriptProperty("Margin", Default = 1.0)]
        public double Margin
        {
            // Writes to Margin are discarded; its value always comes from Margin2. It reads
            // Margin2.Left only while UniformMargin is true, otherwise 1.0, so Margin2 of
            // (4,2,4,2) clears UniformMargin and Margin then reads 1.0.
            get => UniformMargin ? m_margin.Left : 1.0;
            set { }
        }

        /// <summary>
        /// Gets or sets non-uniform margins.
        /// </summary>
        [ManuscriptProperty("Margin", DirectsOtherProperties = true, Default = "1")]
        public Thickness Margin2
        {
            get => m_margin;
            set
            {
                UpdateProperty(ref m_margin, value);
                // Any unequal side forces UniformMargin off. Setting it false leaves Margin2
                // untouched, so the two setters do not call each other in a loop.
                if (value.Left != value.Right || value.Right != value.Top || value.Top != value.Bottom)
                {
                    UniformMargin = false;
                }
            }
        }

        /// <summary>
        /// Starts at 0 on a new instance; the default of 1.0 is applied only when loading from a
        /// store that lacks this value.
        /// </summary>
        private double m_borderWidth;

        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        [ManuscriptProperty("Border width", Default = 1.0)]
        public double BorderWidth
        {
            get => m_borderWidth;
            set => UpdateProperty(ref m_borderWidth, value);
        }

        private bool m_borderRounding;

        /// <summary>
        /// Gets or sets a flag indicating whether there is rounding on the corners of the border.
        /// </summary>
        [ManuscriptProperty("Rounded corners", Default = false)]
        public bool BorderRounding
        {
            get => m_borderRounding;
            set => UpdateProperty(ref m_borderRounding, value);
        }

        /// <summary>
        /// Initializes a new instance with default values.
        /// </summary>
        public BorderTemplateProperties()
        {
        }
    }
}
