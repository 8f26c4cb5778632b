/*
 * Holds the editable settings of one axis annotation on a time chart: whether it sits in front,
 * which scale it uses, its orientation, its position as a number or as a point in time, and its
 * line style, plus two nested label settings objects. Each value property carries a
 * ManuscriptProperty attribute giving its display label, its default and whether it counts as
 * style. Each value property also has a matching string property marked IsSource, whose
 * VariableTargets names the property it feeds. Every setter except ChannelId passes its backing
 * field by ref to the inherited UpdateProperty, so change handling for these values lives in the
 * base class.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Services;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows.Controls;
using System.Windows.Media;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	[ManuscriptGenerator]
	public class AxisAnnotationProperties : PropertyChangedBase
	{
		/// <summary>
		/// Fields without an initializer start at their type's default value; for m_orientation
		/// that is Orientation.Horizontal (value 0), which agrees with the Default declared on the
		/// Orientation property.
		/// </summary>
		private bool m_isForeground;
		private bool m_useAlternateScale;
		private Orientation m_orientation;
		private double m_positionValue;
		/// <summary>
		/// Starts at PointInTime.Empty rather than being left unset, so PositionPointInTime has a
		/// defined value before anything is assigned.
		/// </summary>
		private PointInTime m_positionPointInTime = PointInTime.Empty;
		private bool m_useCustomStyle;
		/// <summary>
		/// These two initializers match the Default values on the Color ("LightBlue") and LineWidth
		/// (1d) attributes, so a newly built instance already holds the declared defaults.
		/// </summary>
		private Color m_color = Colors.LightBlue;
		private double m_lineWidth = 1d;
		/// <summary>
		/// No initializer here or on m_label, so AxisLabel and Label are null until something
		/// assigns them; code reading the nested settings must allow for that.
		/// </summary>
		private AxisAnnotationValueLabelProperties m_axisLabel;
		private bool m_drawBetweenObservations;
		private OrnamentProperties m_label;
		private LineDashStyle m_lineDashStyle;

		/// <summary>
		/// Each string holds the variable source for exactly one value property; there is none for
		/// ChannelId, AxisLabel or Label.
		/// </summary>
		private string m_isForegroundSource;
		private string m_useAlternateScaleSource;
		private string m_drawBetweenObservationsSource;
		private string m_orientationSource;
		private string m_positionValueSource;
		private string m_positionPointInTimeSource;
		private string m_useCustomStyleSource;
		private string m_colorSource;
		private string m_lineWidthSource;
		private string m_lineDashStyleSource;

		/// <summary>
		/// This is the only property not routed through UpdateProperty; as a plain auto-property,
		/// assigning it bypasses the base class's change path.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string ChannelId { get; set; }

		[ManuscriptProperty("In foreground", Default = false, IsStyle = true)]
		public bool IsForeground
		{
			get
			{
				return m_isForeground;
			}
			set
			{
				UpdateProperty(ref m_isForeground, value);
			}
		}

		[ManuscriptProperty("Use alternate scale", Default = false, IsStyle = true)]
		public bool UseAlternateScale
		{
			get
			{
				return m_useAlternateScale;
			}
			set
			{
				UpdateProperty(ref m_useAlternateScale, value);
			}
		}

		/// <summary>
		/// The display label says ticks while the property name says observations; VariableTargets
		/// on DrawBetweenObservationsSource refers to the property name, not to this label.
		/// </summary>
		[ManuscriptProperty("Draw between ticks", Default = false, IsStyle = true)]
		public bool DrawBetweenObservations
		{
			get
			{
				return m_drawBetweenObservations;
			}
			set
			{
				UpdateProperty(ref m_drawBetweenObservations, value);
			}
		}

		[ManuscriptProperty("Orientation", Default = Orientation.Horizontal)]
		public Orientation Orientation
		{
			get
			{
				return m_orientation;
			}
			set
			{
				UpdateProperty(ref m_orientation, value);
			}
		}

		/// <summary>
		/// Shares the display label "Position" with PositionPointInTime; the two keep the position
		/// as a plain double and as a PointInTime, and each has its own source string.
		/// </summary>
		[ManuscriptProperty("Position", Default = 0d)]
		public double PositionValue
		{
			get
			{
				return m_positionValue;
			}
			set
			{
				UpdateProperty(ref m_positionValue, value);
			}
		}

		[ManuscriptProperty("Position", Default = "")]
		public PointInTime PositionPointInTime
		{
			get
			{
				return m_positionPointInTime;
			}
			set
			{
				UpdateProperty(ref m_positionPointInTime, value);
			}
		}

		[ManuscriptProperty("Use custom style", Default = false, IsStyle = true)]
		public bool UseCustomStyle
		{
			get
			{
				return m_useCustomStyle;
			}
			set
			{
				UpdateProperty(ref m_useCustomStyle, value);
			}
		}

		[ManuscriptProperty("Line color", Default = "LightBlue", IsStyle = true)]
		public Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				UpdateProperty(ref m_color, value);
			}
		}

		[ManuscriptProperty("Line width", Default = 1d, IsStyle = true)]
		public double LineWidth
		{
			get
			{
				return m_lineWidth;
			}
			set
			{
				UpdateProperty(ref m_lineWidth, value);
			}
		}

		[ManuscriptProperty("Line dash style", Default = LineDashStyle.Dash, IsStyle = true)]
		public LineDashStyle LineDashStyle
		{
			get
			{
				return m_lineDashStyle;
			}
			set
			{
				UpdateProperty(ref m_lineDashStyle, value);
			}
		}

		/// <summary>
		/// Marked as a nested property rather than as a single value, and it has no variable source
		/// of its own; replacing the whole object still goes through UpdateProperty.
		/// </summary>
		[ManuscriptNestedProperty]
		public AxisAnnotationValueLabelProperties AxisLabel
		{
			get
			{
				return m_axisLabel;
			}
			set
			{
				UpdateProperty(ref m_axisLabel, value);
			}
		}

		[ManuscriptNestedProperty]
		public OrnamentProperties Label
		{
			get
			{
				return m_label;
			}
			set
			{
				UpdateProperty(ref m_label, value);
			}
		}

		/// <summary>
		/// VariableTargets names its target only by a string, so renaming IsForeground without
		/// updating this string breaks the link without a compile error; the same holds for every
		/// Source property below.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "IsForeground" })]
		public string IsForegroundSource
		{
			get
			{
				return m_isForegroundSource;
			}
			set
			{
				UpdateProperty(ref m_isForegroundSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseAlternateScale" })]
		public string UseAlternateScaleSource
		{
			get
			{
				return m_useAlternateScaleSource;
			}
			set
			{
				UpdateProperty(ref m_useAlternateScaleSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DrawBetweenObservations" })]
		public string DrawBetweenObservationsSource
		{
			get
			{
				return m_drawBetweenObservationsSource;
			}
			set
			{
				UpdateProperty(ref m_drawBetweenObservationsSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Orientation" })]
		public string OrientationSource
		{
			get
			{
				return m_orientationSource;
			}
			set
			{
				UpdateProperty(ref m_orientationSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "PositionValue" })]
		public string PositionValueSource
		{
			get
			{
				return m_positionValueSource;
			}
			set
			{
				UpdateProperty(ref m_positionValueSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "PositionPointInTime" })]
		public string PositionPointInTimeSource
		{
			get
			{
				return m_positionPointInTimeSource;
			}
			set
			{
				UpdateProperty(ref m_positionPointInTimeSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseCustomStyle" })]
		public string UseCustomStyleSource
		{
			get
			{
				return m_useCustomStyleSource;
			}
			set
			{
				UpdateProperty(ref m_useCustomStyleSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Color" })]
		public string ColorSource
		{
			get
			{
				return m_colorSource;
			}
			set
			{
				UpdateProperty(ref m_colorSource, value);
			}
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineWidth" })]
		public string LineWidthSource
		{
			get
			{
				return m_lineWidthSource;
			}
			set
			{
				UpdateProperty(ref m_lineWidthSource, value);
			}
		}

		/// <summary>
		/// This is the last of ten source strings, one for each of the ten ManuscriptProperty value
		/// properties above.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineDashStyle" })]
		public string LineDashStyleSource
		{
			get
			{
				return m_lineDashStyleSource;
			}
			set
			{
				UpdateProperty(ref m_lineDashStyleSource, value);
			}
		}
	}
}
