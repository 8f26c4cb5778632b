/*
 * Holds the look of a bar chart's graph area: its border, which border sides are drawn, header and
 * footer visibility, header and footer colors and separator widths, the row separator width and
 * two alternating-row style objects. Every setter passes its backing field by ref to the inherited
 * UpdateProperty, so all writes take the same path. Each simple setting forms a trio: the value
 * itself, a UseCustom flag marked IsPinning, and a string Source property whose VariableTargets
 * names that value. The three nested objects have neither a flag nor a source.
 */
using System.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	[ManuscriptGenerator]
	public class GraphAreaProperties : PropertyChangedBase
	{
		/// <summary>
		/// There is no constructor, so every field starts at its language default (null, false,
		/// 0.0) until assigned. The Default values in the attributes are not copied in anywhere in
		/// this class. Border and both alternating-row objects are therefore null on a fresh
		/// instance.
		/// </summary>
		private BorderProperties m_border;
		/// <summary>
		/// The attribute declares GraphAreaBorderSide.All as the default, while the field itself
		/// starts at the enum value 0.
		/// </summary>
		private GraphAreaBorderSide m_borderSides;
		/// <summary>
		/// The header and footer settings mirror each other field for field: a color, a separator
		/// color and a separator width.
		/// </summary>
		private Color m_headerColor;
		private Color m_headerSeparatorColor;
		private double m_headerSeparatorWidth;
		private Color m_footerColor;
		private Color m_footerSeparatorColor;
		private double m_footerSeparatorWidth;
		/// <summary>
		/// The row separator width is separate from the header and footer separators. It declares
		/// 0.0 as its default, where those declare 1.0.
		/// </summary>
		private double m_rowSeparatorWidth;
		private bool m_showHeader;
		private bool m_showFooter;
		private AlternatingRowProperties m_alternatingRow1;
		private AlternatingRowProperties m_alternatingRow2;
		/// <summary>
		/// There is one pinning flag per simple value, named after that value with a UseCustom
		/// prefix, e.g. m_useCustomHeaderColor for m_headerColor.
		/// </summary>
		private bool m_useCustomBorderSides;
		private bool m_useCustomShowHeader;
		private bool m_useCustomShowFooter;
		private bool m_useCustomHeaderColor;
		private bool m_useCustomHeaderSeparatorColor;
		private bool m_useCustomHeaderSeparatorWidth;
		private bool m_useCustomFooterColor;
		private bool m_useCustomFooterSeparatorColor;
		private bool m_useCustomFooterSeparatorWidth;
		private bool m_useCustomRowSeparatorWidth;
		/// <summary>
		/// There is one source string per simple value. The link to its target comes from the
		/// VariableTargets name in the property attribute, not from this field's name.
		/// </summary>
		private string m_borderSidesSource;
		private string m_showHeaderSource;
		private string m_showFooterSource;
		private string m_headerColorSource;
		private string m_headerSeparatorColorSource;
		private string m_headerSeparatorWidthSource;
		private string m_footerColorSource;
		private string m_footerSeparatorColorSource;
		private string m_footerSeparatorWidthSource;
		private string m_rowSeparatorWidthSource;

		/// <summary>
		/// The setter replaces the whole reference. Changes made inside an existing
		/// BorderProperties go through that object and never pass through this setter.
		/// </summary>
		[ManuscriptNestedProperty]
		[ActualProperty]
		public BorderProperties Border
		{
			get { return this.m_border; }
			set { this.UpdateProperty(ref this.m_border, value); }
		}

		/// <summary>
		/// The enum and bool defaults are typed values. The color and width defaults below are
		/// given as strings, such as "white" or "1.0", rather than as Color or double values.
		/// </summary>
		[ManuscriptProperty("Graph area border sides", Default = GraphAreaBorderSide.All)]
		public GraphAreaBorderSide BorderSides
		{
			get { return this.m_borderSides; }
			set { this.UpdateProperty(ref this.m_borderSides, value); }
		}

		[ManuscriptProperty("Show header", Default = true)]
		public bool ShowHeader
		{
			get { return this.m_showHeader; }
			set { this.UpdateProperty(ref this.m_showHeader, value); }
		}

		[ManuscriptProperty("Show footer", Default = true)]
		public bool ShowFooter
		{
			get { return this.m_showFooter; }
			set { this.UpdateProperty(ref this.m_showFooter, value); }
		}

		/// <summary>
		/// HeaderColor and FooterColor both declare "white", while the separator colors use an ARGB
		/// hex string.
		/// </summary>
		[ManuscriptProperty("Header color", Default = "white")]
		public Color HeaderColor
		{
			get { return this.m_headerColor; }
			set { this.UpdateProperty(ref this.m_headerColor, value); }
		}

		[ManuscriptProperty("Header separator color", Default = "#FF7F7F7F")]
		public Color HeaderSeparatorColor
		{
			get { return this.m_headerSeparatorColor; }
			set { this.UpdateProperty(ref this.m_headerSeparatorColor, value); }
		}

		/// <summary>
		/// Widths are plain doubles, and the setter has no range check, so negative or NaN values
		/// are stored as given.
		/// </summary>
		[ManuscriptProperty("Header separator width", Default = "1.0")]
		public double HeaderSeparatorWidth
		{
			get { return this.m_headerSeparatorWidth; }
			set { this.UpdateProperty(ref this.m_headerSeparatorWidth, value); }
		}

		[ManuscriptProperty("Footer color", Default = "white")]
		public Color FooterColor
		{
			get { return this.m_footerColor; }
			set { this.UpdateProperty(ref this.m_footerColor, value); }
		}

		[ManuscriptProperty("Footer separator color", Default = "#FF7F7F7F")]
		public Color FooterSeparatorColor
		{
			get { return this.m_footerSeparatorColor; }
			set { this.UpdateProperty(ref this.m_footerSeparatorColor, value); }
		}

		[ManuscriptProperty("Footer separator width", Default = "1.0")]
		public double FooterSeparatorWidth
		{
			get { return this.m_footerSeparatorWidth; }
			set { this.UpdateProperty(ref this.m_footerSeparatorWidth, value); }
		}

		[ManuscriptProperty("Row separator width", Default = "0.0")]
		public double RowSeparatorWidth
		{
			get { return this.m_rowSeparatorWidth; }
			set { this.UpdateProperty(ref this.m_rowSeparatorWidth, value); }
		}

		/// <summary>
		/// These are two alternating-row objects, both nested and both null until assigned. Nothing
		/// in this class decides which rows use which object.
		/// </summary>
		[ManuscriptNestedProperty]
		[ActualProperty]
		public AlternatingRowProperties AlternatingRow1
		{
			get { return this.m_alternatingRow1; }
			set { this.UpdateProperty(ref this.m_alternatingRow1, value); }
		}

		[ManuscriptNestedProperty]
		[ActualProperty]
		public AlternatingRowProperties AlternatingRow2
		{
			get { return this.m_alternatingRow2; }
			set { this.UpdateProperty(ref this.m_alternatingRow2, value); }
		}

		/// <summary>
		/// The IsPinning flags come one per simple value, with none for Border or the alternating
		/// rows. Each is a plain bool, tied to its value in code only by the shared name stem.
		/// </summary>
		[ManuscriptProperty("Use custom border sides.", IsPinning = true)]
		public bool UseCustomBorderSides
		{
			get { return this.m_useCustomBorderSides; }
			set { this.UpdateProperty(ref this.m_useCustomBorderSides, value); }
		}

		[ManuscriptProperty("Use custom show header.", IsPinning = true)]
		public bool UseCustomShowHeader
		{
			get { return this.m_useCustomShowHeader; }
			set { this.UpdateProperty(ref this.m_useCustomShowHeader, value); }
		}

		[ManuscriptProperty("Use custom show footer.", IsPinning = true)]
		public bool UseCustomShowFooter
		{
			get { return this.m_useCustomShowFooter; }
			set { this.UpdateProperty(ref this.m_useCustomShowFooter, value); }
		}

		[ManuscriptProperty("Use custom header color.", IsPinning = true)]
		public bool UseCustomHeaderColor
		{
			get { return this.m_useCustomHeaderColor; }
			set { this.UpdateProperty(ref this.m_useCustomHeaderColor, value); }
		}

		[ManuscriptProperty("Use custom header separator color.", IsPinning = true)]
		public bool UseCustomHeaderSeparatorColor
		{
			get { return this.m_useCustomHeaderSeparatorColor; }
			set { this.UpdateProperty(ref this.m_useCustomHeaderSeparatorColor, value); }
		}

		[ManuscriptProperty("Use custom header separator width.", IsPinning = true)]
		public bool UseCustomHeaderSeparatorWidth
		{
			get { return this.m_useCustomHeaderSeparatorWidth; }
			set { this.UpdateProperty(ref this.m_useCustomHeaderSeparatorWidth, value); }
		}

		[ManuscriptProperty("Use custom footer color.", IsPinning = true)]
		public bool UseCustomFooterColor
		{
			get { return this.m_useCustomFooterColor; }
			set { this.UpdateProperty(ref this.m_useCustomFooterColor, value); }
		}

		[ManuscriptProperty("Use custom footer separator color.", IsPinning = true)]
		public bool UseCustomFooterSeparatorColor
		{
			get { return this.m_useCustomFooterSeparatorColor; }
			set { this.UpdateProperty(ref this.m_useCustomFooterSeparatorColor, value); }
		}

		[ManuscriptProperty("Use custom footer separator width.", IsPinning = true)]
		public bool UseCustomFooterSeparatorWidth
		{
			get { return this.m_useCustomFooterSeparatorWidth; }
			set { this.UpdateProperty(ref this.m_useCustomFooterSeparatorWidth, value); }
		}

		[ManuscriptProperty("Use custom row separator width.", IsPinning = true)]
		public bool UseCustomRowSeparatorWidth
		{
			get { return this.m_useCustomRowSeparatorWidth; }
			set { this.UpdateProperty(ref this.m_useCustomRowSeparatorWidth, value); }
		}

		/// <summary>
		/// VariableTargets holds the target property's name as a string, which the compiler does
		/// not check. Renaming BorderSides without changing this string breaks the link. Every
		/// source here targets exactly one property.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BorderSides" })]
		public string BorderSidesSource
		{
			get { return this.m_borderSidesSource; }
			set { this.UpdateProperty(ref this.m_borderSidesSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ShowHeader" })]
		public string ShowHeaderSource
		{
			get { return this.m_showHeaderSource; }
			set { this.UpdateProperty(ref this.m_showHeaderSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ShowFooter" })]
		public string ShowFooterSource
		{
			get { return this.m_showFooterSource; }
			set { this.UpdateProperty(ref this.m_showFooterSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "HeaderColor" })]
		public string HeaderColorSource
		{
			get { return this.m_headerColorSource; }
			set { this.UpdateProperty(ref this.m_headerColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "HeaderSeparatorColor" })]
		public string HeaderSeparatorColorSource
		{
			get { return this.m_headerSeparatorColorSource; }
			set { this.UpdateProperty(ref this.m_headerSeparatorColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "HeaderSeparatorWidth" })]
		public string HeaderSeparatorWidthSource
		{
			get { return this.m_headerSeparatorWidthSource; }
			set { this.UpdateProperty(ref this.m_headerSeparatorWidthSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "FooterColor" })]
		public string FooterColorSource
		{
			get { return this.m_footerColorSource; }
			set { this.UpdateProperty(ref this.m_footerColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "FooterSeparatorColor" })]
		public string FooterSeparatorColorSource
		{
			get { return this.m_footerSeparatorColorSource; }
			set { this.UpdateProperty(ref this.m_footerSeparatorColorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "FooterSeparatorWidth" })]
		public string FooterSeparatorWidthSource
		{
			get { return this.m_footerSeparatorWidthSource; }
			set { this.UpdateProperty(ref this.m_footerSeparatorWidthSource, value); }
		}

		/// <summary>
		/// This is the last of ten source properties, which match the ten pinning flags and the ten
		/// simple values one to one.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "RowSeparatorWidth" })]
		public string RowSeparatorWidthSource
		{
			get { return this.m_rowSeparatorWidthSource; }
			set { this.UpdateProperty(ref this.m_rowSeparatorWidthSource, value); }
		}
	}
}
