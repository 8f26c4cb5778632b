/*
 * Channel calculation task that adds no behaviour of its own, except that its channel analysis
 * description is always null, for any property types.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses
{
	public sealed class NullChannelCalculationTask<TCommonProperties, TChannelProperties> : ChannelCalculationTask<TCommonProperties, TChannelProperties>
	{
		public override string GetChannelAnalysisDescription(TChannelProperties properties, ChannelCalculationResult result)
		{
			return null;
		}
	}
}
