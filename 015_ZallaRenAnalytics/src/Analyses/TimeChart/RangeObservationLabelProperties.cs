/*
 * Extends OrnamentProperties into a label that covers the span from RangeStart to RangeEnd. It is
 * tied to graphs through its Channels list and has its own size, anchor, anchor-line and balloon
 * styling. The constructor marks the ornament as RangeObservationLabel and sets VerticalOffset to
 * -25. Both fit properties are overridden to always report true and to ignore writes.
 * HasDefaultValue and GetDefaultValue report this class's own defaults for exactly the three
 * properties it changes from its base: the two fits and VerticalOffset.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows.Media;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Collections;
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class RangeObservationLabelProperties : OrnamentProperties, IPropertyDefault, IObservationLabelProperties
    {
        /// <summary>
        /// Created inline and exposed without a setter, so the list always exists. Its contents
        /// change, but the instance never does.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableItemCollection<GraphReferenceProperties> Channels { get; } = new ObservableItemCollection<GraphReferenceProperties>();
        /// <summary>
        /// Both range ends start as PointInTime.Empty rather than a real time.
        /// </summary>
        PointInTime m_rangeStart = PointInTime.Empty;
        PointInTime m_rangeEnd = PointInTime.Empty;
        /// <summary>
        /// Width and Height start NaN, matching their attribute defaults.
        /// </summary>
        double m_width = double.NaN;
        double m_height = double.NaN;
        double m_distanceFromAnchor = 10;
        Color m_anchorLineColor = Colors.DarkGray;
        double m_anchorLineWidth = 1;
        AnchorStyle m_anchorStyle = AnchorStyle.Ellipse;
        Color m_anchorBackgroundColor = Color.FromArgb((byte)12, (byte)0, (byte)0, (byte)0);
        Color m_anchorColor = Colors.DarkGray;
        double m_anchorWidth = 1;
        double m_anchorPadding = 10;
        LineEndStyle m_anchorLineEndStyle;
        BalloonStyle m_balloonStyle;

        public RangeObservationLabelProperties()
        {
            // These go to the overrides further down, whose setters discard the value. VerticalFit
            // and HorizontalFit read true here whatever is assigned.
            VerticalFit = true;
            HorizontalFit = true;
            // Replaces the base type's OrnamentType with the range-label kind, through the base
            // setter and its notification.
            OrnamentType = OrnamentType.RangeObservationLabel;
            // Must stay in step with the VerticalOffset case in GetDefaultValue.
            VerticalOffset = -25;
        }

        [ManuscriptProperty("Range start")]
        public PointInTime RangeStart
        {
            get { return m_rangeStart; }
            set { UpdateProperty(ref m_rangeStart, value, nameof(RangeStart)); }
        }

        [ManuscriptProperty("Range end")]
        public PointInTime RangeEnd
        {
            get { return m_rangeEnd; }
            set { UpdateProperty(ref m_rangeEnd, value, nameof(RangeEnd)); }
        }

        [ManuscriptProperty("Observation label width", Default = double.NaN)]
        public double Width
        {
            get { return m_width; }
            // Width and Height pass an explicit comparer, so IsEqualValue decides whether the
            // value changed, unlike the other setters.
            set { UpdateProperty(ref m_width, value, (v1, v2) => v1.IsEqualValue(v2), nameof(Width)); }
        }

        [ManuscriptProperty("Observation label height", Default = double.NaN)]
        public double Height
        {
            get { return m_height; }
            set { UpdateProperty(ref m_height, value, (v1, v2) => v1.IsEqualValue(v2), nameof(Height)); }
        }

        [ManuscriptProperty("Observation label distance from anchor", Default = 10d)]
        public double DistanceFromAnchor
        {
            get { return m_distanceFromAnchor; }
            set { UpdateProperty(ref m_distanceFromAnchor, value, nameof(DistanceFromAnchor)); }
        }

        [ManuscriptProperty("Observation label anchor line color", Default = "DarkGray", IsStyle = true)]
        public Color AnchorLineColor
        {
            get { return m_anchorLineColor; }
            set { UpdateProperty(ref m_anchorLineColor, value, nameof(AnchorLineColor)); }
        }

        [ManuscriptProperty("Observation label anchor line width", Default = 1d, IsStyle = true)]
        public double AnchorLineWidth
        {
            get { return m_anchorLineWidth; }
            set { UpdateProperty(ref m_anchorLineWidth, value, nameof(AnchorLineWidth)); }
        }

        [ManuscriptProperty("The style of the text box border", Default = BalloonStyle.Balloon, IsStyle = true)]
        public BalloonStyle BalloonStyle
        {
            get { return m_balloonStyle; }
            set { UpdateProperty(ref m_balloonStyle, value, nameof(BalloonStyle)); }
        }

        [ManuscriptProperty("The style of the line ending", Default = LineEndStyle.None, IsStyle = true)]
        public LineEndStyle AnchorLineEndStyle
        {
            get { return m_anchorLineEndStyle; }
            set { UpdateProperty(ref m_anchorLineEndStyle, value, nameof(AnchorLineEndStyle)); }
        }

        [ManuscriptProperty("The style of the anchor shape", Default = AnchorStyle.Ellipse, IsStyle = true)]
        public AnchorStyle AnchorStyle
        {
            get { return m_anchorStyle; }
            set { UpdateProperty(ref m_anchorStyle, value, nameof(AnchorStyle)); }
        }

        [ManuscriptProperty("Observation label anchor background color", Default = "#0C000000", IsStyle = true)]
        public Color AnchorBackgroundColor
        {
            get { return m_anchorBackgroundColor; }
            set { UpdateProperty(ref m_anchorBackgroundColor, value, nameof(AnchorBackgroundColor)); }
        }

        [ManuscriptProperty("Observation label anchor color", Default = "DarkGray", IsStyle = true)]
        public Color AnchorColor
        {
            get { return m_anchorColor; }
            set { UpdateProperty(ref m_anchorColor, value, nameof(AnchorColor)); }
        }

        [ManuscriptProperty("Observation label anchor width", Default = 1d, IsStyle = true)]
        public double AnchorWidth
        {
            get { return m_anchorWidth; }
            set { UpdateProperty(ref m_anchorWidth, value, nameof(AnchorWidth)); }
        }

        [ManuscriptProperty("Observation label anchor padding", Default = 10d, IsStyle = true)]
        public double AnchorPadding
        {
            get { return m_anchorPadding; }
            set { UpdateProperty(ref m_anchorPadding, value, nameof(AnchorPadding)); }
        }

        /// <summary>
        /// Always returns true and drops writes without notification. The base field m_verticalFit
        /// is never read or written through this type.
        /// </summary>
        public override bool VerticalFit { get { return true; } set { } }

        public override bool HorizontalFit { get { return true; } set { } }

        /// <summary>
        /// Answers true only for the three names below. Any other name, including null, falls
        /// through to false. For example, "VerticalOffset" gives true and "Width" gives false.
        /// </summary>
        public bool HasDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(VerticalFit):
                case nameof(HorizontalFit):
                case nameof(VerticalOffset):
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a value for the same names HasDefaultValue accepts, and null for any other, so
        /// the two switches must list the same cases.
        /// </summary>
        public object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(VerticalFit):
                case nameof(HorizontalFit):
                    return true;
                case nameof(VerticalOffset):
                    return -25;
            }
            return null;
        }
    }
}
