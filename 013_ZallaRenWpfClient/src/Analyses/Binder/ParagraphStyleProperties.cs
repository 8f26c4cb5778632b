/*
 * Holds the two settings a paragraph style carries, text alignment and margin, each stored through
 * UpdateProperty without range checks.
 */
using System.Security.Policy;
using System.Windows;
using System.Windows.Media.Converters;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class ParagraphStyleProperties : PropertyChangedBase
	{
		private TextAlignment m_textAlignment;
		/// <summary>
		/// Set explicitly to zero on all sides, matching the "0" Default. The alignment field
		/// starts at Left, the enum's zero value.
		/// </summary>
		private Thickness m_margin = new Thickness(0);

		[ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
		public TextAlignment TextAlignment
		{
			get { return m_textAlignment; }
			set { UpdateProperty(ref m_textAlignment, value); }
		}

		[ManuscriptProperty("Margin", Default = "0")]
		public Thickness Margin
		{
			get { return m_margin; }
			set { UpdateProperty(ref m_margin, value); }
		}
    }
}
