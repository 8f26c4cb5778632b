using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Detrend
{
	/// <summary>
	/// Keeps detrend properties.
	/// </summary>
	public class DetrendProperties : PropertyChangedBase
	{
	}
}
