using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	/// <summary>
	/// Provides functionality for controlling the view of a column header in <see cref="BarChartTemplateProperties{TMainTitleProperties,TSubtitleProperties,TCopyrightProperties,TFontProperties,TBorderProperties,TLocalizedFrequencyNameProperties,TMagnitudeNameProperties,TLegendProperties,TGraphAreaProperties,TAlternatingRowProperties}"/>
	/// </summary>
	public class ColumnHeaderTemplateProperties : PropertyChangedBase
	{
		/// <summary>
		/// The field starts at the enum's zero value, not at the declared default of Left.
		/// </summary>
		private TextAlignment m_textAlignment;

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnHeaderTemplateProperties"/> class.
		/// </summary>
		public ColumnHeaderTemplateProperties()
		{
			// The default font for a column header is bold, unlike the regular weight used for
			// subtitles.
			Font = new FontTemplateProperties( FontWeights.Bold );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnHeaderTemplateProperties"/> class.
		/// </summary>
		/// <param name="font">The font.</param>
		protected ColumnHeaderTemplateProperties( FontTemplateProperties font )
		{
			// Derived classes pass in their own font instance; Font is assigned only in the
			// constructors.
			Font = font;
		}

		/// <summary>
		/// Gets the font.
		/// </summary>
		[ ManuscriptNestedProperty ]
		public FontTemplateProperties Font { get; }

		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		[ ManuscriptProperty( "Text alignment", Default = TextAlignment.Left ) ]
		public TextAlignment TextAlignment
		{
			get => m_textAlignment;

			set => UpdateProperty( ref m_textAlignment, value );
		}
	}
}
