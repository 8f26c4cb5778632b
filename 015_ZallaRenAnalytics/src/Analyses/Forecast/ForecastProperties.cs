using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Forecast
{
	/// <summary>
	/// Forecast process properties. Non UI bound values.
	/// </summary>
	public class ForecastProperties : PropertyChangedBase
	{
	}
}
