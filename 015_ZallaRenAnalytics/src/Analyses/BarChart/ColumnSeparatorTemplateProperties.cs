/*
 * Holds the colour, width and mode of the separator between columns, each stored through
 * UpdateProperty with its default declared in its attribute.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class ColumnSeparatorTemplateProperties : PropertyChangedBase
	{
		#region SeparatorColor

		private Color m_separatorColor;

		[ManuscriptProperty("Separator color", Default = "#FF7F7F7F")]
		public Color SeparatorColor
		{
			get { return m_separatorColor; }
			set { UpdateProperty(ref m_separatorColor, value); }
		}

		#endregion

		#region SeparatorWidth

		private double m_separatorWidth;

		[ManuscriptProperty("Separator width", Default = 0.0)]
		public double SeparatorWidth
		{
			get { return m_separatorWidth; }
			// Compared with UpdateProperty's default comparison, not with the
			// DoubleExtension.IsEqualValue comparison that Width and the margin settings of
			// ColumnProperties use.
			set { UpdateProperty(ref m_separatorWidth, value); }
		}

		#endregion

		#region SeparatorMode

		private ColumnSeparatorMode m_separatorMode;

		[ManuscriptProperty("Separator mode", Default = ColumnSeparatorMode.All)]
		public ColumnSeparatorMode SeparatorMode
		{
			get { return m_separatorMode; }
			set { UpdateProperty(ref m_separatorMode, value); }
		}

		#endregion
	}
}
