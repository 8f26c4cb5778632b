using ZallaRen.Analytics.Analyses.SeriesList;

namespace ZallaRen.Analytics.Analyses.Formula
{
	/// <summary>
	/// Formula Analysis Channel properties.
	/// </summary>
	public class FormulaChannelProperties : SeriesListChannelProperties
	{
	}
}
