/*
 * Extends a per-channel statistics task with extra output channels and builds their short labels.
 * Setup appends, after the base task informations, a separate statistic channel when DisplayMethod
 * is Both, then lower and upper standard-deviation channels when CalculateStdDev is set. Nothing
 * extra is added when CalculationMethod is None. ConfigureOutputCalculationResults later picks
 * those outputs by position, so its offsets must match the yield order in
 * CreateAdditionalTaskInformationObjects. For an input channel that belongs to a list, each extra
 * channel id carries that list item's key, so ids stay distinct per item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.AnalyticsProperties.Analyses.Statistics;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.Statistics
{
	public class StatisticsCalculationTask : ChannelCalculationTask<StatisticsProperties, StatisticsChannelProperties>
	{
		#region Additional Task descriptions
		/// <summary>
		/// Used both as the task description and as the meta-attribute description of the two
		/// standard-deviation channels.
		/// </summary>
		private const string LowerDescription = "std. dev. lower";
		private const string UpperDescription = "std. dev. upper";
		#endregion

		#region Properties
		/// <summary>
		/// Returns the calculation result associated with the lower standard deviation data.
		/// </summary>
		public ChannelCalculationResult OutputLowerStdDevCalculationResult { get; private set; }

		/// <summary>
		/// Returns the calculation result associated with the upper standard deviation data.
		/// </summary>
		public ChannelCalculationResult OutputUpperStdDevCalculationResult { get; private set; }

		/// <summary>
		/// Returns the calculation result associated with the calculated statistics.
		/// </summary>
		public ChannelCalculationResult OutputStatisticsCalculationResult { get; private set; }
		#endregion

		public override string GetChannelAnalysisDescription(StatisticsChannelProperties properties, ChannelCalculationResult result)
		{
			// With Both, the statistic gets its own extra channel, and that channel is labelled
			// from ChannelAnalysisDescription in CreateAdditionalTaskInformationObjects, so no
			// label is returned here.
			if (properties.CalculationMethod == StatisticsCalculationMethod.None
				|| properties.DisplayMethod == DisplayMethod.Both)
			{
				return null;
			}

			return ChannelAnalysisDescription(properties);
		}

		public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
		{
			string listChannelKey = null;
			// The list item is found by this channel's position in the list's ChannelIds. Its key
			// becomes the suffix for the extra channel ids.
			if (channel.ListId != null)
			{
				var listResult = InputResult.Lists.ListFromListId(channel.ListId);
				// order of input calculation results is guaranteed to be the same as order in ListResult (ChannelIds from ListResult used to setup up Inputs)
				var listIndex = listResult.ChannelIds.IndexOf(channel.Id);
				listChannelKey = listResult.ListMeta.Items[listIndex].KeyValue.GetId();
			}
			
			// Base informations come first and the extras follow in yield order; the positional
			// indexing in ConfigureOutputCalculationResults depends on this.
			return (await base.Setup(channel, cancellationToken).ConfigureAwait(false))
				.Concat(CreateAdditionalTaskInformationObjects(ChannelProperties, channel, listChannelKey));
		}

		public override void ConfigureOutputCalculationResults(StatisticsChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
		{
			base.ConfigureOutputCalculationResults(calculationProperties, outputCalculationResults);

			if (calculationProperties.CalculationMethod != StatisticsCalculationMethod.None)
			{
				// Index 0 belongs to the base output. With Both and CalculateStdDev, the statistic
				// is at 1, lower at 2 and upper at 3. Without Both, lower is at 1 and upper at 2.
				int offset = 1;
				if (calculationProperties.DisplayMethod == DisplayMethod.Both)
				{
					// output series for statistic data
					OutputStatisticsCalculationResult = outputCalculationResults[1];
					// The extra outputs are detached from the input's list by clearing ListId.
					OutputStatisticsCalculationResult.ListId = null;

					offset = 2;
				}

				// which series need to be the result of this calculation?
				if (calculationProperties.CalculateStdDev)
				{
					// output series for standard deviation data
					OutputLowerStdDevCalculationResult = outputCalculationResults[offset];
					OutputUpperStdDevCalculationResult = outputCalculationResults[offset + 1];
					OutputLowerStdDevCalculationResult.ListId = null;
					OutputUpperStdDevCalculationResult.ListId = null;				
				}
			}	
		}

		#region Description Helper

		/// <summary>
		/// Yields labels such as "mean" or "percentile 90, rem. mult.". It returns null for any
		/// method not listed, including None.
		/// </summary>
		public static string ChannelAnalysisDescription(StatisticsChannelProperties properties)
		{
			string displayDescription;
			switch (properties.CalculationMethod)
			{
				case StatisticsCalculationMethod.Mean:
					displayDescription = "mean";
					break;
				case StatisticsCalculationMethod.Median:
					displayDescription = "median";
					break;
				case StatisticsCalculationMethod.Min:
					displayDescription = "min";
					break;
				case StatisticsCalculationMethod.Max:
					displayDescription = "max";
					break;
				case StatisticsCalculationMethod.Trend:
					displayDescription = "trend";
					break;
				case StatisticsCalculationMethod.ExponentialTrend:
					displayDescription = "exp. trend";
					break;
				case StatisticsCalculationMethod.Percentile:
					displayDescription = "percentile " + properties.Percentile;
					break;
			
				default:
					return null;
			}

			string outputDescription;
			switch (properties.DisplayMethod)
			{
				case DisplayMethod.RemovedAdditive:
					outputDescription = "rem. add.";
					break;
				case DisplayMethod.RemovedMultiplicative:
					outputDescription = "rem. mult.";
					break;
				default:
					return displayDescription;
			}

			return $"{displayDescription}, {outputDescription}";
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// An iterator, so none of this runs until the sequence from Setup is enumerated. It yields
		/// at most three items: statistic, lower, then upper.
		/// </summary>
		private IEnumerable<CalculationTaskInformation> CreateAdditionalTaskInformationObjects(StatisticsChannelProperties calculationProperties, ChannelCalculationResult inputCalculationResult, string listChannelKey)
		{
			// which series need to be the result of this calculation?
			if (calculationProperties.CalculationMethod != StatisticsCalculationMethod.None)
			{
				if (calculationProperties.DisplayMethod == DisplayMethod.Both)
				{
					// output series for statistic data
					var description = ChannelAnalysisDescription(calculationProperties);
					var metaAttributes = CreateChannelMetaAttributes(description, AnalysisUnits.Default, calculationProperties, inputCalculationResult);
					// Attributes are frozen before being handed to the task information; the
					// null-conditional call tolerates a null result.
					metaAttributes?.MakeReadOnly();
					// The id is the configured channel id plus the list key. A null key adds
					// nothing in string concatenation, so channels outside a list keep the plain
					// id. The unsuffixed id is passed separately as the last argument.
					yield return new CalculationTaskInformation(calculationProperties.OutputCalculationChannelId+listChannelKey,
					                                            description,
					                                            metaAttributes,
					                                            inputCalculationResult.IsOrdinal,
					                                            calculationProperties.OutputCalculationChannelId);
				}

				if (calculationProperties.CalculateStdDev)
				{
					// output series for lower std dev
					var metaAttributes = CreateChannelMetaAttributes(LowerDescription, AnalysisUnits.Default, calculationProperties, inputCalculationResult);
					metaAttributes?.MakeReadOnly();
					// The lower and upper channels are always yielded together, which
					// ConfigureOutputCalculationResults relies on when it reads offset and offset
					// + 1.
					yield return new CalculationTaskInformation(calculationProperties.LowerStdDevChannelId+listChannelKey,
					                                            LowerDescription,
					                                            metaAttributes,
					                                            inputCalculationResult.IsOrdinal,
					                                            calculationProperties.LowerStdDevChannelId);

					// output series for upper std dev
					metaAttributes = CreateChannelMetaAttributes(UpperDescription, AnalysisUnits.Default, calculationProperties, inputCalculationResult);
					metaAttributes?.MakeReadOnly();
					yield return new CalculationTaskInformation(calculationProperties.UpperStdDevChannelId+listChannelKey,
					                                            UpperDescription,
					                                            metaAttributes,
					                                            inputCalculationResult.IsOrdinal,
					                                            calculationProperties.UpperStdDevChannelId);
				}
			}
		}
		#endregion
	}
}
