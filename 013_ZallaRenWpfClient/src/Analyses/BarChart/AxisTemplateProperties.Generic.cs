using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	/// <summary>
	/// Provides functionality for controlling the view of an axis in <see cref="BarChartTemplateProperties{TMainTitleProperties,TSubtitleProperties,TCopyrightProperties,TFontProperties,TBorderProperties,TLocalizedFrequencyNameProperties,TMagnitudeNameProperties,TLegendProperties,TGraphAreaProperties,TAlternatingRowProperties}"/>.
	/// </summary>
	/// <typeparam name="TGridLineProperties">
	/// The type of the grid line properties.
	/// </typeparam>
	public class AxisTemplateProperties< TGridLineProperties > : PropertyChangedBase
		where TGridLineProperties : GridLineTemplateProperties
	{
		/// <summary>
		/// Fields start at the language defaults (transparent colour, 0, false), not at the
		/// Manuscript defaults declared on the properties.
		/// </summary>
		private Color m_tickMarkColor;
		private AxisTickMode m_tickMode;
		private bool m_showMinorTickMarks;
		private int m_minorTickMarkDivisions;
		private TGridLineProperties m_minorGridLines;
		private TGridLineProperties m_majorGridLines;
		private bool m_showMajorGridLines;
		private bool m_showMinorGridLines;
		private AxisLocation m_axisLocation;

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisTemplateProperties{TGridLineProperties}"/> class.
		/// </summary>
		public AxisTemplateProperties()
			: this( new FontProperties() )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisTemplateProperties{TGridLineProperties}"/> class.
		/// </summary>
		/// <param name="font">
		/// The font properties.
		/// </param>
		protected AxisTemplateProperties( FontProperties font )
		{
			// Font is get-only and assigned only here; derived classes supply their own font type
			// through the protected constructor.
			Font = font;
		}

		/// <summary>
		/// Gets the font.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public FontProperties Font { get; }

		/// <summary>
		/// Gets or sets the color of the tick mark.
		/// </summary>
		[ ManuscriptProperty( "Tick mark color", Default = "Black" ) ]
		public Color TickMarkColor
		{
			get => m_tickMarkColor;

			set => UpdateProperty( ref m_tickMarkColor, value );
		}

		/// <summary>
		/// Gets or sets the tick mode.
		/// </summary>
		[ ManuscriptProperty( "Axis tick mode", Default = AxisTickMode.Outside ) ]
		public AxisTickMode TickMode
		{
			get => m_tickMode;

			set => UpdateProperty( ref m_tickMode, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show minor tick marks.
		/// </summary>
		/// <value>
		///   <c>true</c> if [show minor tick marks]; otherwise, <c>false</c>.
		/// </value>
		[ ManuscriptProperty( "Show minor tick marks", Default = false ) ]
		public bool ShowMinorTickMarks
		{
			get => m_showMinorTickMarks;

			set => UpdateProperty( ref m_showMinorTickMarks, value );
		}

		/// <summary>
		/// Gets or sets the minor tick mark divisions.
		/// </summary>
		[ ManuscriptProperty( "Minor tick mark divisions", Default = 5 ) ]
		public int MinorTickMarkDivisions
		{
			// The declared default is 5 divisions, but the field starts at 0 until it is assigned.
			get => m_minorTickMarkDivisions;

			set => UpdateProperty( ref m_minorTickMarkDivisions, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether the major grid lines are shown.
		/// </summary>
		/// <value>
		///   <c>true</c> if shown; otherwise, <c>false</c>.
		/// </value>
		[ ManuscriptProperty( "Show major grid lines", Default = true ) ]
		public bool ShowMajorGridLines
		{
			// The declared default is true, but the field starts as false.
			get => m_showMajorGridLines;

			set => UpdateProperty( ref m_showMajorGridLines, value );
		}

		/// <summary>
		/// Gets the major grid lines.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TGridLineProperties MajorGridLines
		{
			// Grid line objects start as null; nothing in this class creates them, so they have to
			// be assigned before use.
			get => m_majorGridLines;

			set => UpdateProperty( ref m_majorGridLines, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether the minor grid lines are shown.
		/// </summary>
		/// <value>
		///   <c>true</c> if shown; otherwise, <c>false</c>.
		/// </value>
		[ ManuscriptProperty( "Show minor grid lines", Default = false ) ]
		public bool ShowMinorGridLines
		{
			get => m_showMinorGridLines;

			set => UpdateProperty( ref m_showMinorGridLines, value );
		}

		/// <summary>
		/// Gets the minor grid lines.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TGridLineProperties MinorGridLines
		{
			get => m_minorGridLines;

			set => UpdateProperty( ref m_minorGridLines, value );
		}

		/// <summary>
		/// Gets or sets the location of the axis within the chart.
		/// </summary>
		/// <value>
		/// The location of the axis within the chart.
		/// </value>
		[ ManuscriptProperty( "Default axis location", Default = AxisLocation.Header ) ]
		public AxisLocation AxisLocation
		{
			get => m_axisLocation;

			set => UpdateProperty( ref m_axisLocation, value );
		}
	}
}
