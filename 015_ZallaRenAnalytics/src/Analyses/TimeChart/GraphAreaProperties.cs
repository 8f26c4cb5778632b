/*
 * Stores the look of a time chart's graph area: background, border, scale placement and scale
 * synchronization, each an observable property set through the base class's UpdateProperty.
 * Background is a GradientColor named together with StartColor and the ReadOnly BackgroundColor in
 * a ManuscriptPropertyMirror attribute. Both fields are built from the same color, so the pair
 * agrees before anything is set.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class GraphAreaProperties : PropertyChangedBase
    {
        /// <summary>
        /// Color.FromArgb(12, 0, 0, 0) is black at alpha 12 of 255; the BackgroundColor Default
        /// "#0C000000" spells the same value, since 0x0C is 12.
        /// </summary>
        private GradientColor m_background = new GradientColor(Color.FromArgb(12, 0, 0, 0));
        private Color m_backgroundColor = Color.FromArgb(12, 0, 0, 0);
        private Color m_borderColor = Colors.LightBlue;
        private double m_borderWidth = 1.0;
        /// <summary>
        /// Sync mode and border sides have no initializer, so both start at their enum's default
        /// values.
        /// </summary>
        private SyncScaleMode m_syncScaleMode;
        private GraphAreaBorderSide m_borderSides;
        private bool m_mainScaleToTheRight = true;
        private bool m_borderRounding = true;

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
        /// Both mirrored names go through nameof, so renaming StartColor or BackgroundColor updates
        /// this attribute; the TransferBack value "ApplyLegacy" is a plain literal and does not
        /// follow a rename.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true)]
        [ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(BackgroundColor), TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get { return m_background; }
            set { UpdateProperty(ref m_background, value); }
        }

        [ManuscriptProperty("Graph area background color", Default = "#0C000000", ReadOnly = true)]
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

        [ManuscriptProperty("Rounded corners on graph area border", Default =true)]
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
    }
}
