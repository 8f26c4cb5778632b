/*
 * Holds the settings for an observation label on a time chart. It inherits the ornament appearance
 * from TemplateOrnamentProperties and adds the anchor shape, the anchor line and its ending, the
 * balloon style, and the distance and padding around the anchor. Each property pairs a private
 * field that holds its starting value with a ManuscriptProperty attribute that gives a description
 * and a default. Most setters call UpdateProperty with the property's own name, so listeners are
 * told of the change. Code typed against IObservationLabelProperties reaches the line ending
 * through an explicit interface member that forwards to AnchorLineEndStyle2, not to the integer
 * AnchorLineEndStyle.
 */
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    /// <summary>
    /// Text, border, background, alignment and arrow settings all come from
    /// TemplateOrnamentProperties; this class adds only the anchor, line ending and balloon
    /// settings below.
    /// </summary>
    public class TemplateObservationLabelProperties : TemplateOrnamentProperties, 
        IObservationLabelProperties
    {

        /// <summary>
        /// Gap between the label and its anchor. It starts at 10, the same value the attribute
        /// declares as the default for DistanceFromAnchor.
        /// </summary>
        private double m_distanceFromAnchor = 10;

        /// <summary>
        /// Alpha 12 of 255 (hex 0C) over black is about 5% opacity, which is the "#0C000000"
        /// default declared on AnchorBackgroundColor.
        /// </summary>
        private Color m_anchorBackgroundColor =
            Color.FromArgb(12, 0, 0, 0);

        private Color m_anchorLineColor =
            Colors.DarkGray;

        private double m_anchorLineWidth = 1;

        private AnchorStyle m_anchorStyle = 
            AnchorStyle.Ellipse;

        private Color m_anchorColor = 
            Colors.DarkGray;

        private double m_anchorWidth = 1;

        private double m_anchorPadding = 10;

        [ManuscriptProperty("Observation label distance from anchor", Default = 10)]
        public double DistanceFromAnchor
        {
            get
            {
                return m_distanceFromAnchor;
            }
            set
            {
                // Unlike the other setters here, this one assigns the field and raises
                // "DistanceFromAnchor" itself instead of calling UpdateProperty. The name string
                // must match the property name, or listeners will not react.
                m_distanceFromAnchor = value; OnPropertyChanged("DistanceFromAnchor");
            }
        }

        [ManuscriptProperty("Observation label anchor line color", 
            Default = "DarkGray")]
        public Color AnchorLineColor
        {
            get
            {
                return m_anchorLineColor;
            }
            set
            {
                UpdateProperty(ref m_anchorLineColor, value, "AnchorLineColor");
            }
        }


        [ManuscriptProperty("Observation label anchor line width", Default = 1)]
        public double AnchorLineWidth
        {
            get
            {
                return m_anchorLineWidth;
            }
            set
            {
                UpdateProperty(ref m_anchorLineWidth, value, "AnchorLineWidth");
            }
        }

        [ManuscriptProperty("The style of the line ending", 
            Default = 0)]
        public int AnchorLineEndStyle
        {
            get
            {
                return m_anchorLineEndStyle;
            }
            set
            {
                UpdateProperty(ref m_anchorLineEndStyle, value, "AnchorLineEndStyle");
            }
        }

        private int m_anchorLineEndStyle = 0;

        /// <summary>
        /// Explicit interface member: code holding an IObservationLabelProperties sees a
        /// LineEndStyle here and reads and writes AnchorLineEndStyle2. The integer
        /// AnchorLineEndStyle is not involved in that path.
        /// </summary>
        LineEndStyle IObservationLabelProperties.AnchorLineEndStyle
        {
            get
            {
                return AnchorLineEndStyle2;
            }
            set
            {
                AnchorLineEndStyle2 = value;
            }
        }

        [ManuscriptProperty("The style of the line ending", 
            Default = LineEndStyle.None)]
        public LineEndStyle AnchorLineEndStyle2
        {
            get
            {
                return m_anchorLineEndStyle2;
            }
            set
            {
                UpdateProperty(ref m_anchorLineEndStyle2, value, "AnchorLineEndStyle2");
            }
        }

        private LineEndStyle m_anchorLineEndStyle2 = LineEndStyle.None;

        [ManuscriptProperty("Observation label style", 
            Default = BalloonStyle.Balloon)]
        public BalloonStyle BalloonStyle
        {
            get
            {
                return m_balloonStyle;
            }
            set
            {
                UpdateProperty(ref m_balloonStyle, value, "BalloonStyle");
            }
        }

        /// <summary>
        /// No initializer, so the field holds the enum's default value until a setter assigns it.
        /// </summary>
        private BalloonStyle m_balloonStyle;

        [ManuscriptProperty("The style of the anchor shape", 
            Default = AnchorStyle.Ellipse)]
        public AnchorStyle AnchorStyle
        {
            get
            {
                return m_anchorStyle;
            }
            set
            {
                UpdateProperty(ref m_anchorStyle, value, "AnchorStyle");
            }
        }


        [ManuscriptProperty("Observation label anchor background color", 
            Default = "#0C000000")]
        public Color AnchorBackgroundColor
        {
            get
            {
                return m_anchorBackgroundColor;
            }
            set
            {
                UpdateProperty(ref m_anchorBackgroundColor, value, "AnchorBackgroundColor");
            }
        }

        [ManuscriptProperty("Observation label anchor color", Default = "DarkGray")]
        public Color AnchorColor
        {
            get
            {
                return m_anchorColor;
            }
            set
            {
                UpdateProperty(ref m_anchorColor, value, "AnchorColor");
            }
        }

        [ManuscriptProperty("Observation label anchor width", Default = 1)]
        public double AnchorWidth
        {
            get
            {
                return m_anchorWidth;
            }
            set
            {
                UpdateProperty(ref m_anchorWidth, value, "AnchorWidth");
            }
        }

        /// <summary>
        /// Padding around the anchor shape. It starts at 10, like DistanceFromAnchor.
        /// </summary>
        [ManuscriptProperty("Observation label anchor padding", Default = 10)]
        public double AnchorPadding
        {
            get
            {
                return m_anchorPadding;
            }
            set
            {
                UpdateProperty(ref m_anchorPadding, value, "AnchorPadding");
            }
        }


      
    }
}
