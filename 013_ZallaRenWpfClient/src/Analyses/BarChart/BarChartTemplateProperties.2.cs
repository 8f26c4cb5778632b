using System.Windows.Media;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	/// <summary>
	/// Provides functionality for controlling the template of <see cref="BarChartViewPropertiesBase{TBarProperties}"/>.
	/// </summary>
	/// <typeparam name="TMainTitleProperties">
	/// The type of the main title properties.
	/// </typeparam>
	/// <typeparam name="TSubtitleProperties">
	/// The type of the subtitle properties.
	/// </typeparam>
	/// <typeparam name="TCopyrightProperties">
	/// The type of the copyright properties.
	/// </typeparam>
	/// <typeparam name="TFontProperties">
	/// The type of the font properties.
	/// </typeparam>
	/// <typeparam name="TBorderProperties">
	/// The type of the border properties.
	/// </typeparam>
	/// <typeparam name="TLocalizedFrequencyNameProperties">
	/// The type of the localized frequency name properties.
	/// </typeparam>
	/// <typeparam name="TMagnitudeNameProperties">
	/// The type of the magnitude name properties.
	/// </typeparam>
	/// <typeparam name="TLegendProperties">
	/// The type of the legend properties.
	/// </typeparam>
	/// <typeparam name="TGraphAreaProperties">
	/// The type of the graph area properties.
	/// </typeparam>
	/// <typeparam name="TAlternatingRowProperties">
	/// The type of the alternating row properties.
	/// </typeparam>
	public class BarChartTemplateProperties< TMainTitleProperties, TSubtitleProperties, TCopyrightProperties, TFontProperties, TBorderProperties, TLocalizedFrequencyNameProperties, TMagnitudeNameProperties, TLegendProperties, TGraphAreaProperties, TAlternatingRowProperties > : PropertyChangedBase
		where TMainTitleProperties : TextTemplateProperties< TFontProperties >
		where TSubtitleProperties : TextTemplateProperties< TFontProperties >
		where TCopyrightProperties : TextTemplateProperties< TFontProperties >
		where TFontProperties : FontTemplateProperties, new()
		where TBorderProperties : BorderTemplateProperties
		where TLocalizedFrequencyNameProperties : LocalizedFrequencyNameTemplateProperties
		where TMagnitudeNameProperties : MagnitudeNameTemplateProperties
		where TLegendProperties : LegendTemplateProperties< TBorderProperties, TFontProperties >
		where TGraphAreaProperties : GraphAreaTemplateProperties< TBorderProperties, TAlternatingRowProperties >
		where TAlternatingRowProperties : AlternatingRowTemplateProperties
	{
		/// <summary>
		/// The locale name is never handed out as null; see the LocaleName getter.
		/// </summary>
		private string m_localeName = string.Empty;
		private bool m_useThousandSeparator;
		private TLocalizedFrequencyNameProperties m_frequencyName;
		private TMagnitudeNameProperties m_magnitudeName;
		/// <summary>
		/// The declared default is Arial, but the field starts as null until it is assigned.
		/// </summary>
		private FontFamily m_defaultFontFamily;
		private TBorderProperties m_border;
		private TCopyrightProperties m_copyright;
		private TMainTitleProperties m_mainTitle;
		private TSubtitleProperties m_subtitleTop;
		private TSubtitleProperties m_subtitleLeft;
		private TSubtitleProperties m_subtitleRight;
		private TSubtitleProperties m_subtitleBottom;
		private TLegendProperties m_legend;
		/// <summary>
		/// Every nested part starts as null because no constructor here creates them, so they must
		/// be assigned before the template is used.
		/// </summary>
		private TGraphAreaProperties m_graphArea;

		/// <summary>
		/// Gets or sets the chart font name.
		/// </summary>
		[ ManuscriptProperty( "Chart font", Default = "Arial" ) ]
		public FontFamily DefaultFontFamily
		{
			get => m_defaultFontFamily;

			set => UpdateProperty( ref m_defaultFontFamily, value );
		}

		/// <summary>
		/// Gets or sets the name of the locale.
		/// </summary>
		/// <value>
		/// The name of the locale.
		/// </value>
		[ ManuscriptProperty( "Chart formatting locale name", Default = "" ) ]
		public string LocaleName
		{
			get
			{
				// A null that was stored through the setter is turned back into an empty string on
				// the next read, so callers never receive null.
				if ( string.IsNullOrEmpty( m_localeName ) )
				{
					// Normalizing inside the getter changes the field without raising a
					// property-changed notification.
					m_localeName = string.Empty;
				}

				return m_localeName;
			}

			// The setter accepts null; the getter then normalizes it to an empty string.
			set => UpdateProperty( ref m_localeName, value );
		}

		/// <summary>
		/// Gets or sets a value indicating whether [use thousand separator].
		/// </summary>
		/// <value>
		///   <c>true</c> if [use thousand separator]; otherwise, <c>false</c>.
		/// </value>
		[ ManuscriptProperty( "Use thousand separator", Default = false ) ]
		public bool UseThousandSeparator
		{
			get => m_useThousandSeparator;

			set => UpdateProperty( ref m_useThousandSeparator, value );
		}

		/// <summary>
		/// Gets the frequency name.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TLocalizedFrequencyNameProperties FrequencyName
		{
			get => m_frequencyName;

			set => UpdateProperty( ref m_frequencyName, value );
		}

		/// <summary>
		/// Gets the magnitude name.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TMagnitudeNameProperties MagnitudeName
		{
			get => m_magnitudeName;

			set => UpdateProperty( ref m_magnitudeName, value );
		}

		/// <summary>
		/// Gets the border.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TBorderProperties Border
		{
			get => m_border;

			set => UpdateProperty( ref m_border, value );
		}

		/// <summary>
		/// Gets the bank area.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TGraphAreaProperties GraphArea
		{
			get => m_graphArea;

			set => UpdateProperty( ref m_graphArea, value );
		}

		/// <summary>
		/// Gets the main title.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TMainTitleProperties MainTitle
		{
			get => m_mainTitle;

			set => UpdateProperty( ref m_mainTitle, value );
		}

		/// <summary>
		/// Gets the subtitle above the chart.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TSubtitleProperties SubtitleTop
		{
			get => m_subtitleTop;

			set => UpdateProperty( ref m_subtitleTop, value );
		}

		/// <summary>
		/// Gets the subtitle left of the chart.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TSubtitleProperties SubtitleLeft
		{
			get => m_subtitleLeft;

			set => UpdateProperty( ref m_subtitleLeft, value );
		}

		/// <summary>
		/// Gets the subtitle right of the chart.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TSubtitleProperties SubtitleRight
		{
			get => m_subtitleRight;

			set => UpdateProperty( ref m_subtitleRight, value );
		}

		/// <summary>
		/// Gets the subtitle below the chart.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TSubtitleProperties SubtitleBottom
		{
			get => m_subtitleBottom;

			set => UpdateProperty( ref m_subtitleBottom, value );
		}

		/// <summary>
		/// Gets the copyright note.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TCopyrightProperties Copyright
		{
			get => m_copyright;

			set => UpdateProperty( ref m_copyright, value );
		}

		/// <summary>
		/// Gets the legend.
		/// </summary>
		[ ManuscriptNestedProperty ]
		[ ActualProperty ]
		public TLegendProperties Legend
		{
			get => m_legend;

			set => UpdateProperty( ref m_legend, value );
		}
	}
}
