using System.Collections.ObjectModel;

using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Formula
{
	/// <summary>
	/// Keeps the series aliases used by the formula analysis.
	/// </summary>
	public class FormulaAliasProperties : PropertyChangedBase
	{
		#region Properties

		/// <summary>
		/// Gets all series aliases.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<FormulaSeriesAliasProperties> Aliases { get; } = new ObservableCollection<FormulaSeriesAliasProperties>();

		#endregion
	}
}
