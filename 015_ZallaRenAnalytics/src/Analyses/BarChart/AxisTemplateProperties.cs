/*
 * Holds the display settings for one chart axis: its font, tick marks, major and minor grid lines
 * and axis location. Each settable property stores its value in a backing field through the base
 * class's UpdateProperty, and attributes give each one a label and a declared default. Nested
 * settings objects (the font and both grid line sets) carry different attributes from the scalar
 * settings. The grid line type is a type parameter, so derived classes can use a more specific
 * grid line settings class.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

using System;
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class AxisTemplateProperties<TGridLineProperties> : PropertyChangedBase where TGridLineProperties : GridLineTemplateProperties
	{
		/// <summary>
		/// The public constructor supplies a new FontProperties, while the protected one lets
		/// derived classes pass in their own font object.
		/// </summary>
		public AxisTemplateProperties() : this(new FontProperties()) { }

		protected AxisTemplateProperties(FontProperties font)
		{
			Font = font;
		}

		[ManuscriptNestedProperty, ActualProperty]
		public FontProperties Font { get; }

		private Color m_tickMarkColor;
		[ManuscriptProperty("Tick mark color", Default = "Black")]
		public Color TickMarkColor
		{
			get { return m_tickMarkColor; }
			set { base.UpdateProperty(ref m_tickMarkColor, value); }
		}

		private AxisTickMode m_tickMode;
		[ManuscriptProperty("Axis tick mode", Default = AxisTickMode.Outside)]
		public AxisTickMode TickMode
		{
			get { return m_tickMode; }
			set { base.UpdateProperty(ref m_tickMode, value); }
		}

		private bool m_showMinorTickMarks;
		[ManuscriptProperty("Show minor tick marks", Default = false)]
		public bool ShowMinorTickMarks
		{
			get { return m_showMinorTickMarks; }
			set { base.UpdateProperty(ref m_showMinorTickMarks, value); }
		}

		private Int32 m_minorTickMarkDivisions;
		[ManuscriptProperty("Minor tick mark divisions", Default = 5)]
		public Int32 MinorTickMarkDivisions
		{
			get { return m_minorTickMarkDivisions; }
			set { base.UpdateProperty(ref m_minorTickMarkDivisions, value); }
		}

		private Boolean m_showMajorGridLines;
		[ManuscriptProperty("Show major grid lines", Default = true)]
		public Boolean ShowMajorGridLines
		{
			get { return m_showMajorGridLines; }
			set { base.UpdateProperty(ref m_showMajorGridLines, value); }
		}

		/// <summary>
		/// Major and minor grid lines each keep their own settings object next to a separate Show
		/// flag, so toggling visibility leaves the style settings untouched.
		/// </summary>
		private TGridLineProperties m_majorGridLines;
		[ManuscriptNestedProperty, ActualProperty]
		public TGridLineProperties MajorGridLines
		{
			get { return m_majorGridLines; }
			set { base.UpdateProperty(ref m_majorGridLines, value); }
		}

		private Boolean m_showMinorGridLines;
		[ManuscriptProperty("Show minor grid lines", Default = false)]
		public Boolean ShowMinorGridLines
		{
			get { return m_showMinorGridLines; }
			set { base.UpdateProperty(ref m_showMinorGridLines, value); }
		}
		
		private TGridLineProperties m_minorGridLines;
		[ManuscriptNestedProperty, ActualProperty]
		public TGridLineProperties MinorGridLines
		{
			get { return m_minorGridLines; }
			set { base.UpdateProperty(ref m_minorGridLines, value); }
		}

		private AxisLocation m_axisLocation;
		/// <summary>
		/// The property has the same name as its enum type; C# still resolves AxisLocation.Header
		/// here as the enum member.
		/// </summary>
		[ManuscriptProperty("Default axis location", Default = AxisLocation.Header)]
		public AxisLocation AxisLocation
		{
			get { return m_axisLocation; }
			set { base.UpdateProperty(ref m_axisLocation, value); }
		}
	}
}
