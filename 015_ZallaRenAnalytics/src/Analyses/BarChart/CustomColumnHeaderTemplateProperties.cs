/*
 * Adds a UseCustomTextAlignment flag to the column header template; it is false by default and
 * marked IsPinning. The font overload is public here, though it is protected in the base.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class CustomColumnHeaderTemplateProperties : ColumnHeaderTemplateProperties
	{
		public CustomColumnHeaderTemplateProperties()
		{
		}

		public CustomColumnHeaderTemplateProperties(FontTemplateProperties font)
			: base(font)
		{
		}

		#region UseCustomTextAlignment

		private bool m_useCustomTextAlignment;

		[ManuscriptProperty("Use custom text alignment", Default = false, IsPinning = true)]
		public bool UseCustomTextAlignment
		{
			get { return m_useCustomTextAlignment; }
			set { UpdateProperty(ref m_useCustomTextAlignment, value); }
		}

		#endregion
	}
}
