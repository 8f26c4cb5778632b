using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
namespace ZallaRen.Analytics.Analyses.BarChart
{
/// <summary>
/// Only TFontProperties carries a new() constraint, so it is the one type argument that generic
/// code here could construct itself; every other nested group has to be assigned from outside.
/// </summary>
public class BarChartTemplateProperties <TMainTitleProperties, TSubtitleProperties, TCopyrightProperties, TFontProperties, TBorderProperties, TLocalizedFrequencyNameProperties, TMagnitudeNameProperties, TLegendProperties, TGraphAreaProperties, TAlternatingRowProperties> : PropertyChangedBase
		where TMainTitleProperties : TextTemplateProperties<TFontProperties>
		where TSubtitleProperties : TextTemplateProperties<TFontProperties>
		where TCopyrightProperties : TextTemplateProperties<TFontProperties>
		where TFontProperties : FontTemplateProperties, new()
		where TBorderProperties : BorderTemplateProperties
		where TLocalizedFrequencyNameProperties : LocalizedFrequencyNameTemplateProperties
		where TMagnitudeNameProperties : MagnitudeNameTemplateProperties
		where TLegendProperties : LegendTemplateProperties<TBorderProperties, TFontProperties>
		where TGraphAreaProperties : GraphAreaTemplateProperties<TBorderProperties, TAlternatingRowProperties>
		where TAlternatingRowProperties : AlternatingRowTemplateProperties
		{
		/// <summary>
		/// The constructor sets nothing, so DefaultFontFamily and every nested group stay null
		/// until assigned; the Default values named in the attributes are not applied by this
		/// class.
		/// </summary>
		public BarChartTemplateProperties()
			{
			}
		/// <summary>
		/// Starts empty rather than null, and the LocaleName getter also turns a stored null back
		/// into empty.
		/// </summary>
		string m_localeName = string.Empty;
		TLocalizedFrequencyNameProperties m_frequencyName;
		TMagnitudeNameProperties m_magnitudeName;
		System.Windows.Media.FontFamily m_defaultFontFamily;
		[ManuscriptProperty("Chart font", Default = "Arial")]
		public System.Windows.Media.FontFamily DefaultFontFamily
			{
			get
				{
				return m_defaultFontFamily;
				}
			set
				{
				// The name passed to UpdateProperty is a string literal, so renaming a property
				// means changing this string as well.
				UpdateProperty(ref m_defaultFontFamily, value, "DefaultFontFamily");
				}
			}

		[ManuscriptProperty("Chart formatting locale name", Default = "")]
		public string LocaleName
			{
			get
				{
				// After LocaleName is set to null, this read returns an empty string; the
				// replacement writes the field directly rather than going through UpdateProperty.
				if (string.IsNullOrEmpty(m_localeName))
					{
					m_localeName = string.Empty;
					}
				return m_localeName;
				}
			set
				{
				UpdateProperty(ref m_localeName, value, "LocaleName");
				}
			}	

		[ManuscriptNestedProperty]
		[ActualProperty]
		public TLocalizedFrequencyNameProperties FrequencyName
			{
			get
				{
				return m_frequencyName;
				}
			set
				{
				UpdateProperty(ref m_frequencyName, value, "FrequencyName");
				}
			}
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TMagnitudeNameProperties MagnitudeName
			{
			get
				{
				return m_magnitudeName;
				}
			set
				{
				UpdateProperty(ref m_magnitudeName, value, "MagnitudeName");
				}
			}

		TBorderProperties m_border;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TBorderProperties Border
			{
			get
				{
				return m_border;
				}
			set
				{
				UpdateProperty(ref m_border, value, "Border");
				}
			}
		TGraphAreaProperties m_graphArea;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TGraphAreaProperties GraphArea
			{
			get
				{
				return m_graphArea;
				}
			set
				{
				UpdateProperty(ref m_graphArea, value, "GraphArea");
				}
			}
		TMainTitleProperties m_mainTitle;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TMainTitleProperties MainTitle
			{
			get
				{
				return m_mainTitle;
				}
			set
				{
				UpdateProperty(ref m_mainTitle, value, "MainTitle");
				}
			}
		/// <summary>
		/// The four subtitle positions share one type parameter but keep separate fields, so each
		/// position can hold its own instance.
		/// </summary>
		TSubtitleProperties m_subtitleTop;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TSubtitleProperties SubtitleTop
			{
			get
				{
				return m_subtitleTop;
				}
			set
				{
				UpdateProperty(ref m_subtitleTop, value, "SubtitleTop");
				}
			}

		TSubtitleProperties m_subtitleLeft;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TSubtitleProperties SubtitleLeft
			{
			get
				{
				return m_subtitleLeft;
				}
			set
				{
				UpdateProperty(ref m_subtitleLeft, value, "SubtitleLeft");
				}
			}
		TSubtitleProperties m_subtitleRight;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TSubtitleProperties SubtitleRight
			{
			get
				{
				return m_subtitleRight;
				}
			set
				{
				UpdateProperty(ref m_subtitleRight, value, "SubtitleRight");
				}
			}

		TSubtitleProperties m_subtitleBottom;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TSubtitleProperties SubtitleBottom
			{
			get
				{
				return m_subtitleBottom;
				}
			set
				{
				UpdateProperty(ref m_subtitleBottom, value, "SubtitleBottom");
				}
			}
		TCopyrightProperties m_copyright;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TCopyrightProperties Copyright
			{
			get
				{
				return m_copyright;
				}
			set
				{
				UpdateProperty(ref m_copyright, value, "Copyright");
				}
			}
		TLegendProperties m_legend;
		[ManuscriptNestedProperty]
		[ActualProperty]
		public TLegendProperties Legend
			{
			get
				{
				return m_legend;
				}
			set
				{
				UpdateProperty(ref m_legend, value, "Legend");
				}
			}
		}
}
