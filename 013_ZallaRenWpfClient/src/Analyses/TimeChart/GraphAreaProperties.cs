/*
 * Holds the look of a time chart's graph area: background, border color, width, rounding and
 * sides, which side the main scale sits on, scale synchronization, and a switch for the pixel
 * margin. Values live in private fields set through the inherited UpdateProperty, and
 * ManuscriptProperty attributes give their labels and Defaults. The background exists twice, once
 * as a nested GradientColor and once as a read-only plain Color, and a mirror attribute links the
 * two. A block of string source properties names the values each source feeds.
 */
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    [ManuscriptGenerator]
    public class GraphAreaProperties : PropertyChangedBase
    {
        /// <summary>
        /// Both background fields start from FromArgb(12, 0, 0, 0), which in hex is the "#0C000000"
        /// given as both Defaults (0x0C is 12). A fresh instance therefore has the same background
        /// in its gradient and plain forms.
        /// </summary>
        private GradientColor m_background = new GradientColor(Color.FromArgb(12, 0, 0, 0));
        private Color m_backgroundColor = Color.FromArgb(12, 0, 0, 0);
        private Color m_borderColor = Colors.LightBlue;
        private double m_borderWidth = 1.0;
        /// <summary>
        /// Initialized to true, matching the Default true declared on MainScaleToTheRight.
        /// </summary>
        private bool m_mainScaleToTheRight = true;
        private SyncScaleMode m_syncScaleMode;
        private bool m_borderRounding = true;
        private GraphAreaBorderSide m_borderSides;
        /// <summary>
        /// The explicit false matches the declared Default false.
        /// </summary>
        private bool m_disablePixelMargin = false;

        [ManuscriptProperty("Show main scale to the right", Default = true)]
        public bool MainScaleToTheRight
        {
            get { return m_mainScaleToTheRight; }
            set { UpdateProperty(ref m_mainScaleToTheRight, value); }
        }

        [ManuscriptProperty("Synchronize scale mode", Default = SyncScaleMode.None)]
        public SyncScaleMode SyncScaleMode
        {
            get { return m_syncScaleMode; }
            set { UpdateProperty(ref m_syncScaleMode, value); }
        }
        /// <summary>
        /// TreatAsValueType marks the gradient as a nested value with a hex Default. The mirror
        /// attribute names GradientColor.StartColor and the BackgroundColor property, with
        /// "ApplyLegacy" named for TransferBack. "BackgroundColor" is a plain string rather than
        /// nameof, so renaming that property will not be flagged by the compiler.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#0C000000")]
        [ManuscriptPropertyMirror(nameof(GradientColor.StartColor), "BackgroundColor", TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get { return m_background; }
            set { UpdateProperty(ref m_background, value); }
        }

        /// <summary>
        /// Marked ReadOnly in its ManuscriptProperty while the C# setter stays public. No source
        /// property targets it; BackgroundSource targets Background instead.
        /// </summary>
        [ManuscriptProperty("Graph area background color", ReadOnly = true, Default = "#0C000000")]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        [ManuscriptProperty("Graph area border color", Default = "LightBlue")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }

        [ManuscriptProperty("Graph area border width", Default = 1.0)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value); }
        }

        [ManuscriptProperty("Rounded corners on graph area border", Default = true)]
        public bool BorderRounding
        {
            get { return m_borderRounding; }
            set { UpdateProperty(ref m_borderRounding, value); }
        }

        [ManuscriptProperty("Graph area border sides", Default = GraphAreaBorderSide.All)]
        public GraphAreaBorderSide BorderSides
        {
            get { return m_borderSides; }
            set { UpdateProperty(ref m_borderSides, value); }
        }

        [ManuscriptProperty("Disable graph margin", Default = false)]
        public bool DisablePixelMargin
        {
            get { return m_disablePixelMargin; }
            set { UpdateProperty(ref m_disablePixelMargin, value); }
        }

        /// <summary>
        /// Eight source fields back eight source properties. Each source names exactly one value,
        /// which covers every value above except BackgroundColor.
        /// </summary>
        private string m_mainScaleToTheRightSource;
        private string m_syncScaleModeSource;
        private string m_backgroundSource;
        private string m_borderColorSource;
        private string m_borderWidthSource;
        private string m_borderRoundingSource;
        private string m_borderSidesSource;
        private string m_disablePixelMarginSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(MainScaleToTheRight) })]
        public string MainScaleToTheRightSource
        {
            get { return m_mainScaleToTheRightSource; }
            set { UpdateProperty(ref m_mainScaleToTheRightSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(SyncScaleMode) })]
        public string SyncScaleModeSource
        {
            get { return m_syncScaleModeSource; }
            set { UpdateProperty(ref m_syncScaleModeSource, value); }
        }

        /// <summary>
        /// This source targets Background, the nested gradient, as one unit rather than any of its
        /// parts.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Background) })]
        public string BackgroundSource
        {
            get { return m_backgroundSource; }
            set { UpdateProperty(ref m_backgroundSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(BorderColor) })]
        public string BorderColorSource
        {
            get { return m_borderColorSource; }
            set { UpdateProperty(ref m_borderColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(BorderWidth) })]
        public string BorderWidthSource
        {
            get { return m_borderWidthSource; }
            set { UpdateProperty(ref m_borderWidthSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(BorderRounding) })]
        public string BorderRoundingSource
        {
            get { return m_borderRoundingSource; }
            set { UpdateProperty(ref m_borderRoundingSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(BorderSides) })]
        public string BorderSidesSource
        {
            get { return m_borderSidesSource; }
            set { UpdateProperty(ref m_borderSidesSource, value); }
        }

        /// <summary>
        /// The last source follows the same shape. A new value property needs its own backing field
        /// and source property here, with VariableTargets naming it through nameof.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(DisablePixelMargin) })]
        public string DisablePixelMarginSource
        {
            get { return m_disablePixelMarginSource; }
            set { UpdateProperty(ref m_disablePixelMarginSource, value); }
        }
    }
}
