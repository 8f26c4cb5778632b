using ZallaRen.Analytics.Analyses.Scalar2;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Formula
{
	/// <summary>
	/// The Formula properties.
	/// </summary>
	public class FormulaProperties : PropertyChangedBase
	{
		#region Member Variables

		/// <summary>
		/// Unlike the index builder, the formula analysis outputs its input series by default,
		/// matching Default = true.
		/// </summary>
		private bool m_includeInputSeriesAsOutput = true;
		private MissingInputMode m_selectedMissingInputMode;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Gets or sets whether or not to include the input series as output in the analysis.
		/// </summary>
		[ManuscriptProperty("Output input series", Default = true)]
		public bool IncludeInputSeriesAsOutput
		{
			get { return m_includeInputSeriesAsOutput; }
			set { UpdateProperty(ref m_includeInputSeriesAsOutput, value); }
		}

		/// <summary>
		/// The method to use for handling missing series in the input.
		/// </summary>
		[ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
		public MissingInputMode SelectedMissingInputMode
		{
			// Keep in mind the attribute declares Error as the stored default for missing input
			// handling.
			get { return m_selectedMissingInputMode; }
			set { UpdateProperty(ref m_selectedMissingInputMode, value); }
		}

		/// <summary>
		/// Gets the input series alias properties.
		/// </summary>
		[ManuscriptNestedProperty]
		public FormulaAliasProperties FormulaAlias { get; } = new FormulaAliasProperties();

		#endregion Properties
	}
}
