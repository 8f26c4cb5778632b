using System.Globalization;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.AnalyticsProperties.Analyses.Arima;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Arima
{
	public sealed class ArimaCalculationTask : ChannelCalculationTask<ArimaProperties, ArimaChannelProperties>
	{
		/// <summary>
		/// Builds the channel label from the p, d, q orders; None and unknown methods have no
		/// label.
		/// </summary>
		public override string GetChannelAnalysisDescription(ArimaChannelProperties properties, ChannelCalculationResult result)
		{
			switch (properties.Method)
			{
				case ArimaMethod.None:
					return null;
				case ArimaMethod.Gaussian:
					// Uses the current culture, so the numbers follow the user's locale, e.g.
					// Gaussian with 2,1,1 gives "arima 2,1,1".
					return string.Format(CultureInfo.CurrentCulture, "arima {0},{1},{2}", properties.AutoRegressiveLags, properties.Difference, properties.MovingAverageLags);
				case ArimaMethod.Laplacian:
					// Laplacian gets a "lap." prefix, e.g. "lap. arima 2,1,1".
					return string.Format(CultureInfo.CurrentCulture, "lap. arima {0},{1},{2}", properties.AutoRegressiveLags, properties.Difference, properties.MovingAverageLags);
				default:
					return null;
			}
		}

		protected override MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, AnalysisUnits analysisUnits, ArimaChannelProperties properties, ChannelCalculationResult inputResult)
		{
			// Adds nothing to the base meta attributes.
			return base.CreateChannelMetaAttributes(analysisDescription, analysisUnits, properties, inputResult);
		}
	}
}
