/*
 * Channel calculation task for the unit root test properties. It returns an empty channel
 * description and hands meta attribute creation and setup to the base task unchanged.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses.UnitRootTest;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
	public sealed class UnitRootTestCalculationTask : ChannelCalculationTask<UnitRootTestProperties, UnitRootTestChannelProperties>
	{
		/// <summary>
		/// Returns an empty string rather than the null that NullChannelCalculationTask gives.
		/// </summary>
		public override string GetChannelAnalysisDescription(UnitRootTestChannelProperties properties, ChannelCalculationResult result)
		{
			return string.Empty;
		}

		/// <summary>
		/// This override and Setup only forward their arguments to the base, so their behaviour
		/// matches the base class.
		/// </summary>
		protected override MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, AnalysisUnits unit, UnitRootTestChannelProperties properties, ChannelCalculationResult inputResult)
		{
			return base.CreateChannelMetaAttributes(analysisDescription, unit, properties, inputResult);
		}

		public override ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult inputChannelCalculationResult, CancellationToken cancellationToken)
		{
			return base.Setup(inputChannelCalculationResult, cancellationToken);
		}
	}
}
