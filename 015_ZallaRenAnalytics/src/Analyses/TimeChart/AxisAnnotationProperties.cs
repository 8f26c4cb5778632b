/*
 * Settings for one axis annotation. They cover placement by a numeric value or by a point in time,
 * orientation, layer, scale, line look, and nested value-label and label settings. Every setting
 * except ChannelId sits in a backing field and is set through UpdateProperty from
 * PropertyChangedBase. Several field initializers give the values the attributes name as Default,
 * such as a light blue line of width 1.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	public class AxisAnnotationProperties : PropertyChangedBase
	{
		private bool m_isForeground;
		private bool m_useAlternateScale;
		private Orientation m_orientation;

		private double m_positionValue;

		/// <summary>
		/// Starts as PointInTime.Empty rather than unset.
		/// </summary>
		private PointInTime m_positionPointInTime = PointInTime.Empty;
		private bool m_useCustomStyle;

		private AxisAnnotationValueLabelProperties m_axisLabel;

		private Color m_color = Colors.LightBlue;
		private double m_lineWidth = 1;

		private bool m_drawBetweenObservations;

		private OrnamentProperties m_label;
		private LineDashStyle m_lineDashStyle;

		/// <summary>
		/// A plain auto-property, so unlike the other settings it does not go through
		/// UpdateProperty.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string ChannelId { get; set; }

		[ManuscriptProperty("In foreground", Default = false)]
		public bool IsForeground { get { return m_isForeground; } set { UpdateProperty(ref m_isForeground, value); } }

		[ManuscriptProperty("Use alternate scale", Default = false)]
		public bool UseAlternateScale { get { return m_useAlternateScale; } set { UpdateProperty(ref m_useAlternateScale, value); } }

		[ManuscriptProperty("Draw between ticks", Default = false)]
		public bool DrawBetweenObservations { get { return m_drawBetweenObservations; } set { UpdateProperty(ref m_drawBetweenObservations, value); } }

		[ManuscriptProperty("Orientation", Default = Orientation.Horizontal)]
		public Orientation Orientation { get { return m_orientation; } set {  UpdateProperty(ref m_orientation, value); } }

		/// <summary>
		/// PositionValue and PositionPointInTime share the display name Position, but each keeps
		/// its own field.
		/// </summary>
		[ManuscriptProperty("Position", Default = 0.0)]
		public double PositionValue { get { return m_positionValue; } set { UpdateProperty(ref m_positionValue, value); } }

		[ManuscriptProperty("Position", Default = "")]
		public PointInTime PositionPointInTime{ get { return m_positionPointInTime; } set { UpdateProperty(ref m_positionPointInTime, value); } }

		[ManuscriptProperty("Use custom style", Default = false)]
		public bool UseCustomStyle { get { return m_useCustomStyle; } set { UpdateProperty(ref m_useCustomStyle, value); } }

		[ManuscriptProperty("Line color", Default = "LightBlue")]
		public Color Color { get { return m_color; } set { UpdateProperty(ref m_color, value); } }

		[ManuscriptProperty("Line width", Default = 1.0)]
		public double LineWidth { get { return m_lineWidth; } set { UpdateProperty(ref m_lineWidth, value); } }

		[ManuscriptProperty("Line dash style", Default = LineDashStyle.Solid)]
		public LineDashStyle LineDashStyle { get { return m_lineDashStyle; } set { UpdateProperty(ref m_lineDashStyle, value); } }

		/// <summary>
		/// AxisLabel and Label start null until something assigns them.
		/// </summary>
		[ManuscriptNestedProperty]
		public AxisAnnotationValueLabelProperties AxisLabel { get { return m_axisLabel; } set { UpdateProperty(ref m_axisLabel, value); } }

		[ManuscriptNestedProperty]
		public OrnamentProperties Label { get { return m_label; } set { UpdateProperty(ref m_label, value); } }
	}
}
