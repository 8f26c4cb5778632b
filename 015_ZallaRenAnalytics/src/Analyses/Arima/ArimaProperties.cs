using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Arima
{
	/// <summary>
	/// Provide analysis properties for arima
	/// </summary>
	public class ArimaProperties : PropertyChangedBase
	{
	}
}
