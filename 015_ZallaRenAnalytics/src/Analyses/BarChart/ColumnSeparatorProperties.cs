/*
 * Adds a UseCustomSeparator flag to the template separator settings for a single column; the flag
 * is false by default and marked IsPinning.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class ColumnSeparatorProperties : ColumnSeparatorTemplateProperties
	{
		#region UseCustomSeparator

		private bool m_useCustomSeparator;

		[ManuscriptProperty("Use custom separator", Default = false, IsPinning = true)]
		public bool UseCustomSeparator
		{
			get { return m_useCustomSeparator; }
			set { UpdateProperty(ref m_useCustomSeparator, value); }
		}

		#endregion
	}
}
