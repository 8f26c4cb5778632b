/*
 * Describes an observation label ornament tied to a time range rather than a single point: the
 * range start and end, label size, anchor distance, anchor line and anchor shape styling, balloon
 * style, and the channels it refers to. The constructor sets its ornament type and a vertical
 * offset of -25, and the two fit flags are overridden so they stay true. Through IPropertyDefault
 * it reports its own defaults for exactly three inherited properties: VerticalFit, HorizontalFit
 * and VerticalOffset.
 */
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows.Media;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Collections;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public class RangeObservationLabelProperties : OrnamentProperties, IPropertyDefault, IObservationLabelProperties
	{
		private PointInTime m_rangeStart = PointInTime.Empty;
		private PointInTime m_rangeEnd = PointInTime.Empty;
		/// <summary>
		/// Width and Height start as NaN, matching their attribute defaults. Their setters pass
		/// DoubleExtension.IsEqualValue as the comparison, whereas under == a NaN is never equal
		/// even to itself.
		/// </summary>
		private double m_width = double.NaN;
		private double m_height = double.NaN;
		private double m_distanceFromAnchor = 10;
		private Color m_anchorLineColor = Colors.DarkGray;
		private double m_anchorLineWidth = 1.0;
		private LineEndStyle m_anchorLineEndStyle;
		private AnchorStyle m_anchorStyle = AnchorStyle.Default;
		private BalloonStyle m_balloonStyle;
		/// <summary>
		/// Alpha 0x0C is 12 of 255 with zero red, green and blue, so the anchor background is a
		/// nearly transparent black; this matches the #0C000000 default in its attribute.
		/// </summary>
		private Color m_anchorBackgroundColor = Color.FromArgb(0x0C, 0, 0, 0);
		private Color m_anchorColor = Colors.DarkGray;
		private double m_anchorWidth = 1.0;
		private double m_anchorPadding = 10.0;

		/// <summary>
		/// Created inline and get-only, so the instance lives as long as the label and only its
		/// contents change.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableItemCollection<GraphReferenceProperties> Channels { get; } = new ObservableItemCollection<GraphReferenceProperties>();
        
		public RangeObservationLabelProperties()
		{
			VerticalFit = true;
			HorizontalFit = true;
			OrnamentType = OrnamentType.RangeObservationLabel;
			VerticalOffset = -25.0;
		}

		[ManuscriptProperty("Range start")]
		public PointInTime RangeStart
		{
			get { return m_rangeStart; }
			set { UpdateProperty(ref m_rangeStart, value); }
		}

		[ManuscriptProperty("Range end")]
		public PointInTime RangeEnd
		{
			get { return m_rangeEnd; }
			set { UpdateProperty(ref m_rangeEnd, value); }
		}

		[ManuscriptProperty("Observation label width", Default = double.NaN)]
		public double Width
		{
			get { return m_width; }
			set { UpdateProperty(ref m_width, value, DoubleExtension.IsEqualValue); }
		}

		[ManuscriptProperty("Observation label height", Default = double.NaN)]
		public double Height
		{
			get { return m_height; }
			set { UpdateProperty(ref m_height, value, DoubleExtension.IsEqualValue); }
		}

		[ManuscriptProperty("Observation label distance from anchor", Default = 10.0, IsStyle = true)]
		public double DistanceFromAnchor
		{
			get { return m_distanceFromAnchor; }
			set { UpdateProperty(ref m_distanceFromAnchor, value); }
		}

		[ManuscriptProperty("Observation label anchor line color", Default = "DarkGray", IsStyle = true)]
		public Color AnchorLineColor
		{
			get { return m_anchorLineColor; }
			set { UpdateProperty(ref m_anchorLineColor, value); }
		}

		[ManuscriptProperty("Observation label anchor line width", Default = 1.0, IsStyle = true)]
		public double AnchorLineWidth
		{
			get { return m_anchorLineWidth; }
			set { UpdateProperty(ref m_anchorLineWidth, value); }
		}
        
		[ManuscriptProperty("The style of the text box border", Default = BalloonStyle.None, IsStyle = true)]
		public BalloonStyle BalloonStyle
		{
			get { return m_balloonStyle; }
			set { UpdateProperty(ref m_balloonStyle, value); }
		}

		[ManuscriptProperty("The style of the line ending", Default = LineEndStyle.None, IsStyle = true)]
		public LineEndStyle AnchorLineEndStyle
		{
			get { return m_anchorLineEndStyle; }
			set { UpdateProperty(ref m_anchorLineEndStyle, value); }
		}

		[ManuscriptProperty("The style of the anchor shape", Default = AnchorStyle.Default, IsStyle = true)]
		public AnchorStyle AnchorStyle
		{
			get { return m_anchorStyle; }
			set { UpdateProperty(ref m_anchorStyle, value); }
		}

		[ManuscriptProperty("Observation label anchor background color", Default = "#0C000000", IsStyle = true)]
		public Color AnchorBackgroundColor
		{
			get { return m_anchorBackgroundColor; }
			set { UpdateProperty(ref m_anchorBackgroundColor, value); }
		}

		[ManuscriptProperty("Observation label anchor color", Default = "DarkGray", IsStyle = true)]
		public Color AnchorColor
		{
			get { return m_anchorColor; }
			set { UpdateProperty(ref m_anchorColor, value); }
		}

		[ManuscriptProperty("Observation label anchor width", Default = 1.0, IsStyle = true)]
		public double AnchorWidth
		{
			get { return m_anchorWidth; }
			set { UpdateProperty(ref m_anchorWidth, value); }
		}

		[ManuscriptProperty("Observation label anchor padding", Default = 10.0, IsStyle = true)]
		public double AnchorPadding
		{
			get { return m_anchorPadding; }
			set { UpdateProperty(ref m_anchorPadding, value); }
		}

		/// <summary>
		/// Returns true and ignores any assigned value, so neither fit flag can be switched off on
		/// this ornament.
		/// </summary>
		public override bool VerticalFit
		{
			get { return true; }
			set { }
		}

		public override bool HorizontalFit
		{
			get { return true; }
			set { }
		}

		/// <summary>
		/// Names are matched by ordinal string equality, so only the exact names VerticalFit,
		/// HorizontalFit and VerticalOffset return true; "Width" or "verticalfit", for example,
		/// returns false.
		/// </summary>
		public bool HasDefaultValue(string propertyName)
		{
			if (propertyName == nameof(VerticalFit) || propertyName == nameof(HorizontalFit) || propertyName == nameof(VerticalOffset))
				return true;

			return false;
		}

		/// <summary>
		/// Pairs with HasDefaultValue and covers the same three names: it returns true for both fit
		/// flags and the boxed integer -25 for VerticalOffset. Any other name gives null, so null
		/// alone cannot be told apart from "no default" without calling HasDefaultValue.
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

				default:
					return null;
			}
		}
	}
}
