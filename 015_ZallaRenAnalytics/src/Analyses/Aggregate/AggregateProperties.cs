using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Aggregate
{
	/// <summary>
	/// Provide analysis properties for aggregate
	/// </summary>
	public class AggregateProperties : PropertyChangedBase
	{
	}
}
