using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Formula
{
	/// <summary>
	/// Formula series alias properties.
	/// </summary>
	public class FormulaSeriesAliasProperties : ListChannelBase
	{
		private string m_alias;

		#region Properties
		/// <summary>
		/// Gets or sets the alias description.
		/// </summary>
		[ManuscriptProperty("Series alias", Default = "")]
		public string Alias
		{
			// The declared stored default is the empty string, while the field itself starts as
			// null.
			get { return m_alias; }
			set { UpdateProperty(ref m_alias, value); }
		}

		/// <summary>
		/// Gets or sets the Analysis channel Id.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string AnalysisChannelId { get; set; }
		#endregion Properties
	}
}
