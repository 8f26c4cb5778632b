/*
 * Runs a multiple linear regression for one or more models in two phases that share state through
 * result.InternalSettings. DoAnnounce builds a RegressionAnalysisState holding the loaded
 * properties, the input channels each model uses, the channels passed through unchanged, and one
 * set of empty output channels per model. DoCalculate must run after DoAnnounce, because it throws
 * without that state. It collects input data for every model on a common calendar and fits each
 * model in parallel through CalculateRegression. It then fills in the coefficient series and joins
 * the per-model report rows. Static helpers shape the series definitions, metadata, errors and
 * report rows used by both phases.
 */
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enumerables;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.Streams;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.Regression
{
	/// <summary>
	/// The instance keeps only the injected services. All per-run data lives in the
	/// RegressionAnalysisState stored on the CalculationResult, so one instance can serve several
	/// results.
	/// </summary>
	public sealed class RegressionAnalysis : IAnalysis
	{
		private readonly ILogger m_logger;

		private readonly IConverter m_converter;

		private readonly IRecordFactory m_recordFactory;

		private const string SingularError = "There is a linear dependency between the independent series";

		/// <summary>
		/// Used only by the Parallel.ForEach in DoCalculate. It caps concurrent model fits at the
		/// machine's processor count.
		/// </summary>
		private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions
		{
			MaxDegreeOfParallelism = Environment.ProcessorCount
		};

		/// <summary>
		/// One shared static instance; the instance property AnalysisInformation returns this same
		/// object.
		/// </summary>
		public static RegressionAnalysisInformation RegressionAnalysisInformation { get; } = new RegressionAnalysisInformation();

		public IAnalysisInformation AnalysisInformation => RegressionAnalysisInformation;

		public bool NeedDataForAnnouncement => false;

		public RegressionAnalysis(ILogger logger, IConverter converter, IUsageCounter usageCounter, IRecordFactory recordFactory)
		{
			m_logger = logger;
			m_converter = converter;
			m_recordFactory = recordFactory;
			// Counts one usage for each construction of the analysis, not for each calculation.
			usageCounter.Increment("Framework.Analysis.Regression");
		}

		/// <summary>
		/// Aligns every model's series definitions with the current input in three passes. The
		/// first drops definitions whose id matches no non-ordinal channel and no non-ordinal list.
		/// The second makes sure each non-ordinal list has a definition flagged as a list. The
		/// third makes sure each time series channel has a definition and refreshes its
		/// description, error flag and list id. The list pass must run before the channel pass,
		/// because the channel pass looks up the list definition by id.
		/// </summary>
		public static void SetupListData(IRecordFactory recordFactory, CalculationResult input, ObservableCollection<RegressionModelDefinition> models)
		{
			foreach (RegressionModelDefinition m in models)
			{
				// Enumerates a ToList copy so that Remove on the live collection inside the loop
				// does not invalidate the enumeration.
				foreach (RegressionSeriesDefinition d in m.SeriesDefinitions.Definitions.ToList())
				{
					ChannelCalculationResult channel = input.FindChannelCalculationResult(d.ChannelId);
					ListChannelCalculationResult list = input.Lists.ListFromListId(d.ChannelId);
					// A definition is kept when a non-ordinal channel or a non-ordinal list with
					// its id exists. If both are missing or ordinal, it falls through to the
					// removal.
					if (channel != null && !channel.IsOrdinal)
					{
						continue;
					}
					if (list != null && !list.IsOrdinal)
					{
						continue;
					}
					m.SeriesDefinitions.Definitions.Remove(d);
				}
			}
			using IEnumerator<ListChannelCalculationResult> enumerator2 = input.Lists.ListChannelCalculationResults.Where((ListChannelCalculationResult list) => !list.IsOrdinal).GetEnumerator();
			while (enumerator2.MoveNext())
			{
				ListChannelCalculationResult list = enumerator2.Current;
				foreach (RegressionModelDefinition model in models)
				{
					// Reuses the model's existing definition for this list id when there is one,
					// so user settings on it survive. Otherwise a new definition is appended.
					RegressionSeriesDefinition regressionSeriesDefinition = model.SeriesDefinitions.Definitions.FirstOrDefault((RegressionSeriesDefinition s) => s.ChannelId == list.Id);
					if (regressionSeriesDefinition == null)
					{
						regressionSeriesDefinition = new RegressionSeriesDefinition
						{
							ChannelId = list.Id
						};
						model.SeriesDefinitions.Definitions.Add(regressionSeriesDefinition);
					}
					regressionSeriesDefinition.Description = list.Description;
					regressionSeriesDefinition.ListId = list.Id;
					regressionSeriesDefinition.IsList = true;
				}
			}
			using IEnumerator<ChannelCalculationResult> enumerator3 = input.TimeSeries.ChannelCalculationResults.GetEnumerator();
			while (enumerator3.MoveNext())
			{
				ChannelCalculationResult channel = enumerator3.Current;
				foreach (RegressionModelDefinition model in models)
				{
					// Same find-or-add step as for lists, keyed on the channel id, done for each
					// model separately.
					RegressionSeriesDefinition regressionSeriesDefinition = model.SeriesDefinitions.Definitions.FirstOrDefault((RegressionSeriesDefinition s) => s.ChannelId == channel.Id);
					if (regressionSeriesDefinition == null)
					{
						regressionSeriesDefinition = new RegressionSeriesDefinition
						{
							ChannelId = channel.Id
						};
						model.SeriesDefinitions.Definitions.Add(regressionSeriesDefinition);
					}
					// A channel that belongs to a list takes its settings from the list's
					// definition unless the user marked it custom. First throws if no definition
					// with the list id exists, which the list pass above guards against only for
					// non-ordinal lists.
					if (channel.ListId != null && !regressionSeriesDefinition.IsCustom)
					{
						RegressionSeriesDefinition regressionSeriesDefinition2 = model.SeriesDefinitions.Definitions.First((RegressionSeriesDefinition s) => s.ChannelId == channel.ListId);
						// ApplyProperties2 copies the list's properties onto this definition. The
						// channel's own dependent flag is saved here and restored afterwards, so
						// list settings never change which series is the dependent.
						bool isDependentSeries = regressionSeriesDefinition.IsDependentSeries;
						ManuscriptUtilities.ApplyProperties2(regressionSeriesDefinition2, regressionSeriesDefinition, recordFactory);
						regressionSeriesDefinition.IsDependentSeries = isDependentSeries;
						regressionSeriesDefinition.IsList = false;
					}
					// When the channel has an error, the error text replaces the description, so
					// the user sees it in the series list.
					regressionSeriesDefinition.Description = channel.ErrorMessage ?? channel.Description;
					regressionSeriesDefinition.HasInputError = channel.ErrorMessage != null;
					regressionSeriesDefinition.ListId = channel.ListId;
				}
			}
		}

		/// <summary>
		/// Refreshes description and error flags on existing definitions without adding or removing
		/// any. It is called at the start of each calculation, because channel errors can change
		/// after announce.
		/// </summary>
		public static void UpdateTitlesAndErrors(CalculationResult input, ObservableCollection<RegressionModelDefinition> models)
		{
			// Groups the definitions of all models by channel id. Indexing an ILookup with a
			// missing key yields an empty sequence, so channels without a definition are skipped
			// quietly.
			ILookup<string, RegressionSeriesDefinition> lookup = (from m in models
			from d in m.SeriesDefinitions.Definitions
			select d).ToLookup((RegressionSeriesDefinition d) => d.ChannelId);
			foreach (ChannelCalculationResult result in input.TimeSeries.ChannelCalculationResults)
			{
				foreach (RegressionSeriesDefinition item in lookup[result.Id])
				{
					item.Description = result.ErrorMessage ?? result.Description;
					item.HasInputError = result.ErrorMessage != null;
					// When a list member has an input error, every definition for its list is also
					// flagged. The list flag is only ever set here, never cleared; the assignment
					// above resets flags only on channel definitions.
					if (!item.HasInputError || result.ListId == null)
					{
						continue;
					}
					foreach (RegressionSeriesDefinition item2 in lookup[result.ListId])
					{
						item2.HasInputError = true;
					}
				}
			}
		}

		/// <summary>
		/// Announce phase. When the previous state exists and no input changed, the last result is
		/// kept. Otherwise the result is cleared and rebuilt. It decides which input channels feed
		/// the regression and which are passed through, and it creates empty output channels for
		/// each model so that later analyses can see them before any numbers exist. DoCalculate
		/// later fills those channels with series or error messages.
		/// </summary>
		public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
		{
			// CheckForAnyChange returns true when no RegressionAnalysisState is stored yet, so the
			// first announce always rebuilds.
			if (!CheckForAnyChange(analysisProperties, inputData, result))
			{
				return TaskUtilities.CompletedTrue;
			}
			result.ClearAll();
			result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
			RegressionProperties regressionProperties = new RegressionProperties();
			analysisProperties.LoadRecord(regressionProperties, m_converter);
			// A new state object also resets DoNotRecalculate, which is what lets DoCalculate run
			// again after a change.
			RegressionAnalysisState regressionAnalysisState = new RegressionAnalysisState
			{
				Properties = regressionProperties
			};
			result.InternalSettings = regressionAnalysisState;
			ObservableCollection<RegressionModelDefinition> regressionModels = regressionProperties.Models.RegressionModels;
			// A property set with no models still gets one default model, so every later step has
			// at least one model to work on.
			if (!regressionModels.Any())
			{
				regressionModels.Add(new RegressionModelDefinition
				{
					ModelName = "Model 1",
					NeedsSaveAll = true,
					IsLegacyModel = true
				});
			}
			AnalysisHelper.StoreListsAsInternalSettings(m_converter, inputData, analysisProperties, result, (ListChannelCalculationResult c) => !c.IsOrdinal);
			SetupListData(m_recordFactory, inputData, regressionModels);
			// Holds the ids of all channels that any model includes in its calculation, dependent
			// or independent. A channel counts here even if only one of several models uses it.
			HashSet<string> independentSeriesOfActualRegression = regressionModels.SelectMany((RegressionModelDefinition m) => from d in m.SeriesDefinitions.Definitions
				where d.IncludeInRegressionCalculation
				select d).ToHashSet((RegressionSeriesDefinition d) => d.ChannelId);
			// Both maps are keyed by a model's OutputChannelId. They hold the dependent channel's
			// metadata and description for that model and are read when the model's output
			// channels are named below.
			Dictionary<string, MetaAttributeCollection> dictionary = new Dictionary<string, MetaAttributeCollection>();
			Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
			foreach (ChannelCalculationResult channelCalculationResult in inputData.TimeSeries.ChannelCalculationResults)
			{
				InternalChannelSettings internalChannelSettings = new InternalChannelSettings(analysisProperties.GetOrCreateChannelProperties(channelCalculationResult.Id), channelCalculationResult);
				result.StoreInternalChannelSettings(internalChannelSettings);
				m_logger.LogDebug($"RegressionAnalysis: Adding internal channel settings for channel {channelCalculationResult.Id}");
				string item = channelCalculationResult.Id;
				bool outputDependentSeries = regressionProperties.OutputDependentSeries;
				// Returns one entry per definition that marks this channel as dependent, so one
				// channel can serve as dependent for several models.
				List<string> dependentModels = GetDependentModels(item, regressionProperties.Models.RegressionModels);
				if (dependentModels.Count > 0)
				{
					foreach (string item2 in dependentModels)
					{
						dictionary[item2] = channelCalculationResult.MetaAttributes;
						dictionary2[item2] = channelCalculationResult.Description;
					}
					// The dependent is copied to the output only when OutputDependentSeries is
					// set, and only once, even if it is dependent in several models.
					if (outputDependentSeries && !regressionAnalysisState.PassThroughChannels.ContainsKey(channelCalculationResult.Id))
					{
						ChannelCalculationResult channelCalculationResult2 = new ChannelCalculationResult(channelCalculationResult);
						result.TimeSeries.StoreChannelCalculationResult(channelCalculationResult2);
						regressionAnalysisState.PassThroughChannels.Add(channelCalculationResult2.Id, channelCalculationResult2);
					}
				}
				bool flag = independentSeriesOfActualRegression.Contains(channelCalculationResult.Id);
				// Included independents are copied only when OutputIndependentSeries is set. The
				// ContainsKey test stops a channel already copied as a dependent from being added
				// twice.
				if (regressionProperties.OutputIndependentSeries && flag && !regressionAnalysisState.PassThroughChannels.ContainsKey(channelCalculationResult.Id))
				{
					ChannelCalculationResult channelCalculationResult3 = new ChannelCalculationResult(channelCalculationResult);
					result.TimeSeries.StoreChannelCalculationResult(channelCalculationResult3);
					regressionAnalysisState.PassThroughChannels.Add(channelCalculationResult3.Id, channelCalculationResult3);
				}
				// Included channels become regression inputs. Channels that no model uses are
				// always passed through unchanged.
				if (flag)
				{
					regressionAnalysisState.ActualInputChannelSettings.Add(internalChannelSettings.Id, internalChannelSettings);
				}
				else if (!regressionAnalysisState.PassThroughChannels.ContainsKey(channelCalculationResult.Id))
				{
					ChannelCalculationResult channelCalculationResult4 = new ChannelCalculationResult(channelCalculationResult);
					// Becomes true at the first non-included channel without an error and then
					// stays true.
					if (!regressionAnalysisState.CoverFullInputCalendar)
					{
						regressionAnalysisState.CoverFullInputCalendar = string.IsNullOrEmpty(channelCalculationResult.ErrorMessage);
					}
					result.TimeSeries.StoreChannelCalculationResult(channelCalculationResult4);
					regressionAnalysisState.PassThroughChannels.Add(channelCalculationResult4.Id, channelCalculationResult4);
				}
			}
			inputData.CopyPassThroughLists(result, regressionAnalysisState.PassThroughChannels.Values);
			// Output channels are created only when at least one input channel is included in some
			// model. Otherwise the state has no OutputSettings and DoCalculate skips every model.
			if (regressionAnalysisState.ActualInputChannelSettings.Count > 0)
			{
				// The model name is appended to output descriptions only when there is more than
				// one model. For example, a model named "B" gives the suffix ", B" and the
				// description "coefficient, B".
				bool flag2 = regressionModels.Count > 1;
				foreach (RegressionModelDefinition item3 in regressionModels)
				{
					string text = item3.OutputChannelId;
					string text2 = string.Empty;
					if (flag2)
					{
						text2 = ", " + item3.ModelName;
					}
					MetaAttributeCollection metaAttributeCollection = new MetaAttributeCollection
					{
						{
							"Description",
							"coefficient" + text2
						},
						{
							"Frequency",
							"ordinal"
						}
					};
					metaAttributeCollection.MakeReadOnly();
					RegressionAnalysisOutputChannelState regressionAnalysisOutputChannelState = new RegressionAnalysisOutputChannelState();
					// When the model has no dependent series, both lookups leave null. The null
					// metadata then makes CreateChannelMetaAttributes return null, which is what
					// triggers the "There is no dependent series" errors below.
					dictionary.TryGetValue(text, out var value);
					dictionary2.TryGetValue(text, out var value2);
					if (value2 == null)
					{
						value2 = string.Empty;
					}
					// The coefficient channel id combines the analysis id, the model's output id
					// and "coeff", so coefficient channels of different models and analyses do not
					// collide. It is stored as an ordinal series, not as a time series.
					string text3 = analysisProperties.Id.ToString() + text + "coeff";
					regressionAnalysisOutputChannelState.Coefficients = new ChannelCalculationResult(text3, text3, value2.JoinNotEmptyWithComma("coefficient" + text2), metaAttributeCollection, true);
					result.OrdinalSeries.StoreChannelCalculationResult(regressionAnalysisOutputChannelState.Coefficients);
					// A model without an estimation channel id gets no prediction channel.
					// CalculateRegression then reports "No series are selected." for that model.
					if (!string.IsNullOrEmpty(item3.EstimationChannelId))
					{
						MetaAttributeCollection metaAttributes = CreateChannelMetaAttributes("predicted" + text2, value);
						regressionAnalysisOutputChannelState.RegressionChannelResult = new ChannelCalculationResult(item3.EstimationChannelId, item3.EstimationChannelId, value2, metaAttributes);
						if (metaAttributes == null)
						{
							regressionAnalysisOutputChannelState.RegressionChannelResult.ErrorMessage = "There is no dependent series";
						}
						result.TimeSeries.StoreChannelCalculationResult(regressionAnalysisOutputChannelState.RegressionChannelResult);
					}
					if (item3.OutputResidualsSeries && !string.IsNullOrEmpty(item3.ResidualsChannelId))
					{
						MetaAttributeCollection metaAttributes2 = CreateChannelMetaAttributes("residuals" + text2, value);
						regressionAnalysisOutputChannelState.ResidualsChannelResult = new ChannelCalculationResult(item3.ResidualsChannelId, item3.ResidualsChannelId, value2, metaAttributes2);
						if (metaAttributes2 == null)
						{
							regressionAnalysisOutputChannelState.ResidualsChannelResult.ErrorMessage = "There is no dependent series";
						}
						result.TimeSeries.StoreChannelCalculationResult(regressionAnalysisOutputChannelState.ResidualsChannelResult);
					}
					if (item3.ShowStandardDeviation && !string.IsNullOrEmpty(item3.UpperStdDevChannelId))
					{
						// The upper and lower std. dev. channels both use the upper channel's id
						// as group hint, with sort order 0 for the upper and 1 for the lower
						// channel, so both land in one analysis graph group.
						MetaAttributeCollection metaAttributes3 = CreateChannelMetaAttributes("predicted, std. dev. upper" + text2, value, item3.UpperStdDevChannelId, GraphGroupType.AnalysisGraph, 0);
						regressionAnalysisOutputChannelState.UpperStdDevChannelResult = new ChannelCalculationResult(item3.UpperStdDevChannelId, item3.UpperStdDevChannelId, value2, metaAttributes3);
						if (metaAttributes3 == null)
						{
							regressionAnalysisOutputChannelState.UpperStdDevChannelResult.ErrorMessage = "There is no dependent series";
						}
						result.TimeSeries.StoreChannelCalculationResult(regressionAnalysisOutputChannelState.UpperStdDevChannelResult);
					}
					if (item3.ShowStandardDeviation && !string.IsNullOrEmpty(item3.LowerStdDevChannelId))
					{
						MetaAttributeCollection metaAttributes4 = CreateChannelMetaAttributes("predicted, std. dev. lower" + text2, value, item3.UpperStdDevChannelId, GraphGroupType.AnalysisGraph, 1);
						regressionAnalysisOutputChannelState.LowerStdDevChannelResult = new ChannelCalculationResult(item3.LowerStdDevChannelId, item3.LowerStdDevChannelId, value2, metaAttributes4);
						if (metaAttributes4 == null)
						{
							regressionAnalysisOutputChannelState.LowerStdDevChannelResult.ErrorMessage = "There is no dependent series";
						}
						result.TimeSeries.StoreChannelCalculationResult(regressionAnalysisOutputChannelState.LowerStdDevChannelResult);
					}
					// Confidence band channels exist only when forecasting and bands are both
					// enabled. The lower band reuses the upper band's id as group hint, in the
					// same way as the std. dev. pair.
					if (item3.DoForecasts && item3.ShowForecastConfidenceBands)
					{
						if (!string.IsNullOrEmpty(item3.UpperConfidenceBandChannelId))
						{
							MetaAttributeCollection metaAttributes5 = CreateChannelMetaAttributes("forecast, conf. band. upper" + text2, value, item3.UpperConfidenceBandChannelId, GraphGroupType.AnalysisGraph, 0);
							regressionAnalysisOutputChannelState.UpperConfidenceBand = new ChannelCalculationResult(item3.UpperConfidenceBandChannelId, item3.UpperConfidenceBandChannelId, value2, metaAttributes5);
							if (metaAttributes5 == null)
							{
								regressionAnalysisOutputChannelState.UpperConfidenceBand.ErrorMessage = "There is no dependent series";
							}
							result.TimeSeries.StoreChannelCalculationResult(regressionAnalysisOutputChannelState.UpperConfidenceBand);
						}
						if (!string.IsNullOrEmpty(item3.LowerConfidenceBandChannelId))
						{
							MetaAttributeCollection metaAttributes6 = CreateChannelMetaAttributes("forecast, conf. band lower" + text2, value, item3.UpperConfidenceBandChannelId, GraphGroupType.AnalysisGraph, 1);
							regressionAnalysisOutputChannelState.LowerConfidenceBand = new ChannelCalculationResult(item3.LowerConfidenceBandChannelId, item3.LowerConfidenceBandChannelId, value2, metaAttributes6);
							if (metaAttributes6 == null)
							{
								regressionAnalysisOutputChannelState.LowerConfidenceBand.ErrorMessage = "There is no dependent series";
							}
							result.TimeSeries.StoreChannelCalculationResult(regressionAnalysisOutputChannelState.LowerConfidenceBand);
						}
					}
					// The model's output state is keyed by OutputChannelId. DoCalculate uses this
					// key to find the channels each parallel model fit must fill.
					regressionAnalysisState.OutputSettings.Add(text, regressionAnalysisOutputChannelState);
				}
			}
			return TaskUtilities.CompletedTrue;
		}

		/// <summary>
		/// Calculate phase. It reads the state left by DoAnnounce, gathers input data for all
		/// models on a common calendar, refreshes the pass-through channels, and fits the models in
		/// parallel. It then gives all coefficient series one shared ordinal calendar and merges
		/// the per-model report rows in model order. It returns false when cancellation is
		/// requested before or during the fits.
		/// </summary>
		public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
		{
			if (coordinator.CancellationPending)
			{
				m_logger.LogDebug("RegressionAnalysis: cancelled");
				return TaskUtilities.CompletedFalse;
			}
			RegressionAnalysisState regressionAnalysisState = result.InternalSettings as RegressionAnalysisState;
			if (regressionAnalysisState == null)
			{
				throw new ArgumentException("Error in Regression analysis; state was not set during announce! Check the code!");
			}
			// Set at the end of a successful run and cleared only when announce builds a new
			// state, so repeated calculate calls without changes do no work.
			if (regressionAnalysisState.DoNotRecalculate)
			{
				return TaskUtilities.CompletedTrue;
			}
			RegressionProperties commonProperties = (RegressionProperties)regressionAnalysisState.Properties;
			UpdateTitlesAndErrors(inputData, commonProperties.Models.RegressionModels);
			List<CoefficientResult> coefficientOutputData = new List<CoefficientResult>();
			SeriesCalendar commonCalendar;
			// Also returns the common calendar, which is null when no model is valid. That null
			// then lets the pass-through step fall back to a channel's own calendar.
			List<RegressionInputData> list = GetInputDataForAllModels(result.InternalChannelSettings, regressionAnalysisState, commonProperties, out commonCalendar);
			foreach (RegressionInputData modelInput in list)
			{
				modelInput.Lists = inputData.Lists;
			}
			SetSeriesOrErrorValuesOnNonIncludedChannels(commonCalendar, regressionAnalysisState, inputData);
			// One slot per model index, so rows written by parallel fits keep the models' order
			// whatever order the fits finish in.
			List<ReportRow>[] rowGroups = new List<ReportRow>[list.Count];
			ProgressReportTracker tracker = new ProgressReportTracker(coordinator, taskId, 100u);
			if (!Parallel.ForEach(list, ProcessorCountParallelism, delegate(RegressionInputData input, ParallelLoopState parallelState, long modelIndex)
			{
				RegressionModelDefinition model = input.Model;
				if (!regressionAnalysisState.OutputSettings.TryGetValue(model.OutputChannelId, out var value))
				{
					return;
				}
				List<ReportRow> list2 = new List<ReportRow>();
				rowGroups[modelIndex] = list2;
				// Each fit gets an equal share of the 100 progress units; with 3 models each
				// sub-tracker gets 100/3 = 33. Only the model at index 0 writes the shared
				// covariance matrix, because all models would otherwise overwrite the same
				// MatrixResult.
				RegressionCalculationResult regressionCalculationResult = CalculateRegression(input, list2, value, tracker.CreateSubTracker((uint)(100 / commonProperties.Models.RegressionModels.Count), 100u), result, modelIndex == 0L);
				if (!(regressionCalculationResult == null))
				{
					if (regressionCalculationResult.WasCanceled)
					{
						m_logger.LogDebug("RegressionAnalysis: cancelled");
						// Stop makes the loop result report IsCompleted as false, which turns into
						// the false return below.
						parallelState.Stop();
					}
					else if (regressionCalculationResult.Coefficient != null)
					{
						// Fits run on several threads, so adding to the shared list is locked.
						lock (coefficientOutputData)
						{
							coefficientOutputData.Add(regressionCalculationResult.Coefficient);
						}
					}
				}
			}).IsCompleted)
			{
				return TaskUtilities.CompletedFalse;
			}
			if (coefficientOutputData.Count > 0)
			{
				// All coefficient series share one calendar spanning the smallest start to the
				// largest end. For example, one model with 3 coefficients from 0 and another with
				// 5 from 0 give the calendar (0, 5).
				int startIndex = coefficientOutputData.Min((CoefficientResult a) => a.Observations.StartIndex);
				int num = coefficientOutputData.Max((CoefficientResult a) => a.Observations.StartIndex + a.Observations.Count);
				SeriesCalendar calendar = new SeriesCalendar(startIndex, num - startIndex);
				foreach (CoefficientResult item in coefficientOutputData)
				{
					ChannelCalculationResult result2 = item.Result;
					ObservationValueCollection observations = item.Observations;
					string[] labels = item.Labels;
					result2.Series = new Series(item.Name, null, observations, calendar, result2.MetaAttributes, new ValueLabels(observations.StartIndex, labels));
				}
			}
			// Sized for the rows of all non-null groups, without counting separators.
			List<ReportRow> list3 = new List<ReportRow>(rowGroups.Where((List<ReportRow> x) => x != null).Sum((List<ReportRow> x) => x.Count));
			int num2 = 0;
			while (num2 < rowGroups.Length)
			{
				List<ReportRow> list4 = rowGroups[num2];
				if (list4 != null && list4.Count != 0)
				{
					// A blank row goes before each non-empty group except the one at index 0. This
					// also happens when group 0 itself is empty.
					if (num2 > 0)
					{
						ReportRow item2 = MakeReportRow(5);
						list3.Add(item2);
					}
					list3.AddRange(list4);
				}
				int num3 = num2 + 1;
				num2 = num3;
			}
			// Replaces any grid written by the per-model report calls with the merged rows of all
			// models.
			result.ReportGridData = new ReportGridData(5, list3);
			regressionAnalysisState.DoNotRecalculate = true;
			return TaskUtilities.CompletedTrue;
		}

		/// <summary>
		/// Fits one model by least squares on the observations common to the dependent and all
		/// independents, after optional differencing. It fills the model's output channels in state
		/// and appends the report rows. When generateCovarianceMatrix is true it also writes
		/// result.MatrixResult. Each failure sets errors on the channels, report and matrix and
		/// returns null. Cancellation returns a result flagged as cancelled. Success returns the
		/// coefficients when a coefficient channel exists. Progress ticks along the way add up to
		/// 100.
		/// </summary>
		private static RegressionCalculationResult CalculateRegression(RegressionInputData input, List<ReportRow> rows, RegressionAnalysisOutputChannelState state, IProgressReportTracker tracker, CalculationResult result, bool generateCovarianceMatrix)
		{
			RegressionModelDefinition model = input.Model;
			string text = null;
			if (input.HasSeveralModels)
			{
				text = " " + model.ModelName;
			}
			if (!input.IsValid)
			{
				SetError(state, input.ErrorText, model);
				SetErrorReportResult("Regression report" + text, input.ErrorText, rows, 5);
				if (generateCovarianceMatrix)
				{
					SetErrorMatrixResult(result, input.ErrorText + " in " + model.ModelName);
				}
				return null;
			}
			if (state.RegressionChannelResult == null)
			{
				SetError(state, input.ErrorText, model);
				SetErrorReportResult("Regression report" + text, "No series are selected.", rows, 5);
				if (generateCovarianceMatrix)
				{
					SetErrorMatrixResult(result, "No series are selected in " + model.ModelName);
				}
				return null;
			}
			// Index 0 of each array holds the dependent and index i the i-th independent. array
			// holds values on the common intersection, array2 holds values over the full
			// calculation range, and array3 holds forecast inputs.
			Vector[] array = new Vector[input.Independents.Count + 1];
			Vector[] array2 = new Vector[input.Independents.Count + 1];
			PartialVector[] array3 = new PartialVector[input.Independents.Count + 1];
			RegressionDiffCalculationMethod diffCalculationMethod = input.GetDiffCalculationMethod(input.Dependent.Id);
			// Any diff method other than NoDiff regresses on first differences of the dependent.
			// Independents are differenced one by one, according to their own channel settings.
			ObservationValueCollection observationValueCollection = ((diffCalculationMethod == RegressionDiffCalculationMethod.NoDiff) ? input.Dependent.Series.Observations : input.Dependent.Series.Observations.Difference());
			ObservationValueCollection[] array4 = input.Independents.Select((ChannelCalculationResult s) => input.CalculateDiffOnChannel(s.Id) ? s.Series.Observations.Difference() : s.Series.Observations).ToArray();
			List<ObservationValueCollection> list = new List<ObservationValueCollection>(1 + input.Independents.Count)
			{
				observationValueCollection
			};
			list.AddRange(array4);
			SeriesIntersection seriesIntersection;
			try
			{
				// Limits the data to the model's calculation range and to points where all series
				// have values. Construction can throw InvalidOperationException, which is turned
				// into a model error below.
				seriesIntersection = new SeriesIntersection(list, input.Dependent.Series.Calendar, model.CalculationRangeStart, model.CalculationRangeEnd, integrityBridging: true);
			}
			catch (InvalidOperationException ex)
			{
				SetError(state, ex.Message, model);
				SetErrorReportResult("Regression report" + text, ex.Message, rows, 5);
				if (generateCovarianceMatrix)
				{
					SetErrorMatrixResult(result, ex.Message + " in " + model.ModelName);
				}
				return null;
			}
			if (seriesIntersection.Count == 0)
			{
				SetError(state, "Found no values in common for the series", model);
				SetErrorReportResult("Regression report" + text, "Found no values in common for the series", rows, 5);
				if (generateCovarianceMatrix)
				{
					SetErrorMatrixResult(result, "Found no values in common for the series in " + model.ModelName);
				}
				return null;
			}
			if (tracker.CancellationPending)
			{
				return new RegressionCalculationResult(true, null);
			}
			tracker.Tick(10u);
			// vector holds the dependent on the intersection and is used for fit statistics.
			// vector2 holds the possibly differenced dependent over the whole calculation range,
			// for residuals. vector3 holds the raw undifferenced dependent over the same range,
			// used to turn differences back into levels.
			Vector vector = (array[0] = seriesIntersection.GetVector(observationValueCollection));
			Vector vector2 = (array2[0] = observationValueCollection.AsVector(input.CalculationRangeStartIndex, input.CalculationRangeCount));
			Vector vector3 = input.Dependent.Series.Observations.AsVector(input.CalculationRangeStartIndex, input.CalculationRangeCount);
			// Observations minus estimated parameters, where the parameters are the independents
			// plus an intercept. With 20 common points and 2 independents, array.Length is 3 and
			// the degrees of freedom are 17, or 18 without an intercept. Zero or less is an error.
			int freedomOfDegrees = array[0].Count - array.Length;
			if (model.NoIntercept)
			{
				freedomOfDegrees++;
			}
			if (freedomOfDegrees <= 0)
			{
				SetError(state, "Degrees of freedom is too low", model);
				SetErrorReportResult("Regression report" + text, "Degrees of freedom is too low", rows, 5);
				if (generateCovarianceMatrix)
				{
					SetErrorMatrixResult(result, "Degrees of freedom is too low in " + model.ModelName);
				}
				return null;
			}
			bool flag = input.ForecastCount > 0;
			for (int i = 1; i < array.Length; i++)
			{
				ObservationValueCollection observationValueCollection2 = array4[i - 1];
				array[i] = seriesIntersection.GetVector(observationValueCollection2);
				array2[i] = observationValueCollection2.AsVector(input.CalculationRangeStartIndex, input.CalculationRangeCount);
				if (flag)
				{
					// Takes as many forecast inputs as the independent has from
					// ForecastStartIndex, up to ForecastCount. If the series ends at index 110,
					// the forecast starts at 100 and ForecastCount is 20, then 10 values are taken
					// and the PartialVector is built with length 20.
					int num = Math.Min(observationValueCollection2.StartIndex + observationValueCollection2.Count - input.ForecastStartIndex, input.ForecastCount);
					Vector vector5 = observationValueCollection2.AsVector(input.ForecastStartIndex, num);
					array3[i] = new PartialVector(vector5, input.ForecastCount);
				}
			}
			if (tracker.CancellationPending)
			{
				return new RegressionCalculationResult(true, null);
			}
			try
			{
				bool noIntercept = model.NoIntercept;
				// Builds the normal-equation matrix and the right-hand side from the intersection
				// vectors. The no-intercept variants leave out the constant column.
				Matrix matrix = (noIntercept ? RegressionCalculations.CalculateRegressionMatrixNoIntercept(array) : RegressionCalculations.CalculateRegressionMatrix(array));
				if (tracker.CancellationPending)
				{
					return new RegressionCalculationResult(true, null);
				}
				tracker.Tick(30u);
				Vector vector6 = (noIntercept ? RegressionCalculations.CalculateRegressionBNoIntercept(array) : RegressionCalculations.CalculateRegressionB(array));
				if (tracker.CancellationPending)
				{
					return new RegressionCalculationResult(true, null);
				}
				tracker.Tick(30u);
				// matrix2 is a copy taken before the solve. InvertSubstitution fills it from
				// matrix. It then feeds the coefficient standard errors, the forecast bands, and,
				// once scaled by the squared standard error, the covariance matrix output.
				Matrix matrix2 = new Matrix(matrix);
				Vector vector7 = Matrix.SolveEquation(matrix, vector6);
				matrix2.InvertSubstitution(matrix);
				if (tracker.CancellationPending)
				{
					return new RegressionCalculationResult(true, null);
				}
				tracker.Tick(20u);
				// The same coefficients are applied twice in parallel. One run on the intersection
				// gives the in-sample fitted values for the fit statistics. The other on the full
				// calculation range gives the prediction series, including points where some
				// series have gaps.
				Task<Vector> task = Task.Factory.StartNew(() => noIntercept ? RegressionCalculations.CalculateEstimatedNoIntercept(array, vector7) : RegressionCalculations.CalculateEstimated(array, vector7));
				Task<Vector> task2 = Task.Factory.StartNew(() => noIntercept ? RegressionCalculations.CalculateEstimatedNoIntercept(array2, vector7) : RegressionCalculations.CalculateEstimated(array2, vector7));
				Vector vector8 = task.Result;
				Vector fullEstimated = task2.Result;
				Vector vector9 = vector - vector8;
				// Holds the number of independents, which is the array length minus the
				// dependent's slot; the intersection size is passed separately as valueCount.
				int numberOfObservations = array.Length - 1;
				int valueCount = seriesIntersection.Count;
				RegressionCalculationContainer calculation = new RegressionCalculationContainer(vector9, vector, vector8, freedomOfDegrees, numberOfObservations, valueCount, !noIntercept);
				Vector vector10 = null;
				Vector vector11 = null;
				// With ExtrapolateFromStart the std. dev. bands are built here, from the estimate
				// before it is changed below. Every other method builds them after the estimate
				// has been finalized.
				if (diffCalculationMethod == RegressionDiffCalculationMethod.ExtrapolateFromStart)
				{
					vector10 = CalculateStdDev(fullEstimated, calculation.StandardError, model.StandardDeviationFactor, doUpper: true);
					vector11 = CalculateStdDev(fullEstimated, calculation.StandardError, model.StandardDeviationFactor, doUpper: false);
				}
				Vector vector12 = RegressionCalculations.CalculateStandardErrors(matrix2, calculation.StandardError);
				bool flag2 = state.ResidualsChannelResult != null;
				ObservationValueCollection residuals = null;
				if (flag2)
				{
					// Residuals are taken against vector2, so with differencing they are residuals
					// of the differences, and they are computed before the estimate is turned into
					// levels.
					residuals = CalculateResiduals(input, vector2, fullEstimated);
				}
				// Turns estimated differences into levels with a running compensated sum seeded
				// from the observed level. For example, observed [10, 12, 13] with estimates [NaN,
				// 2, 1.5] gives [NaN, 12, 13.5]. A NaN estimate outputs NaN and restarts the seed
				// from the observed value at that point. A NaN sum waits for the next observed
				// value.
				if (diffCalculationMethod == RegressionDiffCalculationMethod.AddForecastsTogether)
				{
					SumKahan sumKahan = new SumKahan(double.NaN);
					for (int j = 0; j < vector3.Count; j++)
					{
						double num2 = fullEstimated[j];
						if (double.IsNaN(num2))
						{
							sumKahan = new SumKahan(vector3[j]);
							fullEstimated[j] = double.NaN;
							continue;
						}
						if (double.IsNaN(sumKahan.Sum))
						{
							double num3 = vector3[j];
							if (!double.IsNaN(num3))
							{
								sumKahan = new SumKahan(num3);
								sumKahan.Add(num2);
							}
						}
						else
						{
							sumKahan.Add(num2);
						}
						fullEstimated[j] = sumKahan.Sum;
					}
				}
				double standardErrorOfForecasts = double.NaN;
				ObservationValueCollection observationValueCollection4;
				if (flag)
				{
					// Slot 0 is reserved for the dependent and gets the first independent's
					// forecast vector. The confidence band functions below never read slot 0.
					array3[0] = array3[1];
					Vector vector13 = (noIntercept ? RegressionCalculations.CalculateEstimatedForecastsNoIntercept(array3, vector7) : RegressionCalculations.CalculateEstimatedForecasts(array3, vector7));
					ObservationValueCollection observationValueCollection3 = vector13.AsObservations(0, ObservationProperties.GeneratedByAnalytics);
					// Any diff method turns the forecast differences back into levels. The first
					// step adds the first difference to a start level, and each later step builds
					// on the previous one. With ExtrapolateFromStart, a step uses the observed
					// dependent at that index when it has a value, and the previous forecast
					// otherwise.
					if (diffCalculationMethod != 0)
					{
						if (diffCalculationMethod == RegressionDiffCalculationMethod.ExtrapolateFromStart)
						{
							fullEstimated.Add(vector3);
						}
						Vector vector14 = new Vector(observationValueCollection3.Count);
						int num4 = seriesIntersection.StartIndex + seriesIntersection.Count;
						// The start level is the last observed level for ExtrapolateFromStart and
						// the last accumulated estimate otherwise. Starting from 50 with
						// differences [1, 2, 3] gives [51, 53, 56]. With ExtrapolateFromStart and
						// an observed 52 at the second step, it gives [51, 54, 57].
						double num5 = ((diffCalculationMethod == RegressionDiffCalculationMethod.ExtrapolateFromStart) ? vector3.LastValue : fullEstimated.LastValue);
						vector14[0] = num5 + observationValueCollection3[0].Value;
						for (int k = 1; k < observationValueCollection3.Count; k++)
						{
							if (diffCalculationMethod == RegressionDiffCalculationMethod.ExtrapolateFromStart)
							{
								ObservationValue observationValue = input.Dependent.Series.Observations[num4 + k];
								double num6 = (observationValue.IsMissing ? vector14[k - 1] : observationValue.Value);
								vector14[k] = num6 + observationValueCollection3[k].Value;
								continue;
							}
							vector14[k] = vector14[k - 1] + observationValueCollection3[k].Value;
						}
						vector13 = vector14;
						observationValueCollection3 = new ObservationValueCollection(vector14, 0, true);
					}
					// The prediction series covers the estimates from the calculation start,
					// followed by the forecasts.
					observationValueCollection4 = fullEstimated.AsObservations(input.CalculationRangeStartIndex).Append(observationValueCollection3);
					if (model.ShowForecastConfidenceBands)
					{
						// Half-widths use matrix2 before it is scaled by the squared standard
						// error further down. Scaling it first would multiply the standard error
						// into the band a second time.
						Vector vector15 = (noIntercept ? CalculateForecastConfidenceDiffVectorNoIntercept(array3, vector13.Count, model.ConfidenceProbability, freedomOfDegrees, calculation.StandardError, matrix2) : CalculateForecastConfidenceDiffVector(array3, vector13.Count, model.ConfidenceProbability, freedomOfDegrees, calculation.StandardError, matrix2));
						Vector vector16 = vector13 + vector15;
						Vector vector17 = vector13 - vector15;
						ObservationValueCollection observations = vector16.AsObservations(input.ForecastStartIndex, ObservationProperties.GeneratedByAnalytics);
						ObservationValueCollection observations2 = vector17.AsObservations(input.ForecastStartIndex, ObservationProperties.GeneratedByAnalytics);
						if (state.UpperConfidenceBand != null)
						{
							state.UpperConfidenceBand.Series = new Series("Conf. band. upper" + text, null, observations, input.Dependent.Series.Calendar, state.UpperConfidenceBand.MetaAttributes);
						}
						if (state.LowerConfidenceBand != null)
						{
							state.LowerConfidenceBand.Series = new Series("Conf. band. lower" + text, null, observations2, input.Dependent.Series.Calendar, state.LowerConfidenceBand.MetaAttributes);
						}
					}
					ObservationValueCollection observations3 = input.Dependent.Series.Observations;
					// Forecasts begin right after the last estimate. With a calculation start of 0
					// and 80 estimates, the offset is 80. If the prediction ends at 100 and the
					// dependent ends at 90, 10 forecasts are paired with observed values.
					int forecastOffset = input.CalculationRangeStartIndex + fullEstimated.Count;
					int observationCount = Math.Min(observationValueCollection4.StartIndex + observationValueCollection4.Count, observations3.StartIndex + observations3.Count) - forecastOffset;
					List<(ObservationValue predicted, ObservationValue observed)> list2 = PairForecastsWithDependent(observationValueCollection3, observations3, forecastOffset, observationCount, out standardErrorOfForecasts);
					// Forecast residuals are observed minus predicted for each pair. They are
					// appended only when residuals are produced, the model asks for them and at
					// least one forecast overlaps the dependent.
					if (flag2 && model.CalculateResidualsOnForecasts && observationCount > 0)
					{
						residuals = residuals.Append(new ObservationValueCollection(list2.Select(((ObservationValue predicted, ObservationValue observed) v) => v.observed - v.predicted).ToArray(), 0));
					}
				}
				else
				{
					if (diffCalculationMethod == RegressionDiffCalculationMethod.ExtrapolateFromStart)
					{
						fullEstimated.Add(vector3);
					}
					observationValueCollection4 = fullEstimated.AsObservations(input.CalculationRangeStartIndex);
				}
				if (diffCalculationMethod != RegressionDiffCalculationMethod.ExtrapolateFromStart)
				{
					vector10 = CalculateStdDev(fullEstimated, calculation.StandardError, model.StandardDeviationFactor, doUpper: true);
					vector11 = CalculateStdDev(fullEstimated, calculation.StandardError, model.StandardDeviationFactor, doUpper: false);
				}
				// From here on matrix2 holds the covariance matrix of the estimated parameters,
				// published below for the first model.
				matrix2.Multiply(calculation.StandardErrorSquared);
				state.RegressionChannelResult.Series = new Series("Regression prediction" + text, null, observationValueCollection4.Trim(), input.Dependent.Series.Calendar, state.RegressionChannelResult.MetaAttributes);
				if (flag2)
				{
					state.ResidualsChannelResult.Series = new Series("Residuals" + text, null, residuals, input.Dependent.Series.Calendar, state.ResidualsChannelResult.MetaAttributes);
				}
				if (state.UpperStdDevChannelResult != null)
				{
					ObservationValueCollection observations4 = vector10.AsObservations(input.CalculationRangeStartIndex);
					state.UpperStdDevChannelResult.Series = new Series("Std. dev. upper" + text, null, observations4, input.Dependent.Series.Calendar, state.UpperStdDevChannelResult.MetaAttributes);
				}
				if (state.LowerStdDevChannelResult != null)
				{
					ObservationValueCollection observations5 = vector11.AsObservations(input.CalculationRangeStartIndex);
					state.LowerStdDevChannelResult.Series = new Series("Std. dev. lower" + text, null, observations5, input.Dependent.Series.Calendar, state.LowerStdDevChannelResult.MetaAttributes);
				}
				// Both band channels exist, but at least one got no series, for example because no
				// forecast inputs were available. Both are then marked with the same error.
				if (state.UpperConfidenceBand != null && state.LowerConfidenceBand != null && (state.UpperConfidenceBand.Series == null || state.LowerConfidenceBand.Series == null))
				{
					state.UpperConfidenceBand.ErrorMessage = "No forecasted values was produced with current settings";
					state.LowerConfidenceBand.ErrorMessage = "No forecasted values was produced with current settings";
				}
				// Returns one description per coefficient, in coefficient order. They label the
				// covariance matrix rows and columns and the coefficient series values.
				string[] result2 = SetCalculatedReportResult(result, 5, vector.Count, freedomOfDegrees, calculation, standardErrorOfForecasts, vector7, vector12, input, seriesIntersection, "Regression report" + text, rows, noIntercept);
				if (generateCovarianceMatrix)
				{
					string error = "Covariance matrix for the estimated parameters";
					if (input.HasSeveralModels)
					{
						error = error + " of " + model.ModelName;
					}
					result.MatrixResult = new MatrixResult(matrix2, ordinalSeries: true, result2, result2, error);
				}
				if (state.Coefficients != null)
				{
					ObservationValueCollection observations6 = vector7.AsObservations(0);
					return new RegressionCalculationResult(new CoefficientResult("Coefficient" + text, state.Coefficients, result2, observations6));
				}
			}
			catch (SingularException)
			{
				SetError(state, "There is a linear dependency between the independent series", model);
				SetErrorReportResult("Regression report" + text, "There is a linear dependency between the independent series", rows, 5);
				if (generateCovarianceMatrix)
				{
					SetErrorMatrixResult(result, "There is a linear dependency between the independent series in " + model.ModelName);
				}
			}
			tracker.Tick(10u);
			return new RegressionCalculationResult(false, null);
		}

		/// <summary>
		/// Pairs forecast values with observed dependent values from forecastOffset onward, also
		/// keeping pairs where either value is missing. It returns null and NaN when there is
		/// nothing to pair.
		/// </summary>
		private static List<(ObservationValue predicted, ObservationValue observed)> PairForecastsWithDependent(ObservationValueCollection forecasts, ObservationValueCollection dependants, int forecastOffset, int observationCount, out double standardErrorOfForecasts)
		{
			if (observationCount <= 0)
			{
				standardErrorOfForecasts = double.NaN;
				return null;
			}
			SumKahan sumKahan = default(SumKahan);
			List<(ObservationValue, ObservationValue)> list = new List<(ObservationValue, ObservationValue)>(observationCount);
			int num = 0;
			for (int i = 0; i < observationCount; i++)
			{
				ObservationValue observationValue = forecasts[i];
				ObservationValue observationValue2 = dependants[i + forecastOffset];
				if (!observationValue.IsMissing && !observationValue2.IsMissing)
				{
					double num2 = observationValue2.Value - observationValue.Value;
					sumKahan.Add(num2 * num2);
					num++;
				}
				list.Add((observationValue, observationValue2));
			}
			// This is the root of the mean of squared forecast errors over pairs where both values exist; with
			// no such pairs it divides by zero and yields NaN, which hides the report row.
			standardErrorOfForecasts = Math.Sqrt(sumKahan.Sum / (double)num);
			return list;
		}

		/// <summary>
		/// Observed minus estimated over the full calculation range, placed at the calculation
		/// start index. Both vectors are assumed to cover that same range.
		/// </summary>
		internal static ObservationValueCollection CalculateResiduals(RegressionInputData input, Vector fullDependent, Vector fullEstimated)
		{
			return (fullDependent - fullEstimated).AsObservations(input.CalculationRangeStartIndex);
		}

		/// <summary>
		/// Writes the same error text to each output channel this model has. Residuals get their
		/// own fixed message. When a model is given, it also writes to the coefficient, p-value and
		/// t-value series that the state returns for the model's output id.
		/// </summary>
		internal static void SetError(RegressionAnalysisOutputChannelState state, string message, RegressionModelDefinition model)
		{
			if (state.RegressionChannelResult != null)
			{
				state.RegressionChannelResult.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (state.ResidualsChannelResult != null)
			{
				state.ResidualsChannelResult.ErrorMessage = "Error in regression analysis, no residuals calculated";
			}
			if (state.UpperStdDevChannelResult != null)
			{
				state.UpperStdDevChannelResult.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (state.LowerStdDevChannelResult != null)
			{
				state.LowerStdDevChannelResult.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (state.UpperConfidenceBand != null)
			{
				state.UpperConfidenceBand.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (state.LowerConfidenceBand != null)
			{
				state.LowerConfidenceBand.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (state.Coefficients != null)
			{
				state.Coefficients.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (state.R2 != null)
			{
				state.R2.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (state.DurbinWatson != null)
			{
				state.DurbinWatson.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (state.Schwarz != null)
			{
				state.Schwarz.ErrorMessage = "Error in regression analysis: " + message;
			}
			if (model == null)
			{
				return;
			}
			RegressionModelDefinition regressionModelDefinition = model;
			foreach (ChannelCalculationResult item in state.GetOutputSeriesForModel(regressionModelDefinition.OutputChannelId, RollingRegressionOutputChannelType.Coefficient))
			{
				item.ErrorMessage = "Error in regression analysis: " + message;
			}
			foreach (ChannelCalculationResult item2 in state.GetOutputSeriesForModel(regressionModelDefinition.OutputChannelId, RollingRegressionOutputChannelType.PValue))
			{
				item2.ErrorMessage = "Error in regression analysis: " + message;
			}
			foreach (ChannelCalculationResult item3 in state.GetOutputSeriesForModel(regressionModelDefinition.OutputChannelId, RollingRegressionOutputChannelType.TValue))
			{
				item3.ErrorMessage = "Error in regression analysis: " + message;
			}
		}

		/// <summary>
		/// Without a stored RegressionAnalysisState, for example on the first run or after another
		/// analysis type used the result, everything counts as changed.
		/// </summary>
		internal static bool CheckForAnyChange(ManuscriptPropertiesBase analysisProperties, CalculationResult inputData, CalculationResult result)
		{
			if (!(result.InternalSettings is RegressionAnalysisState))
			{
				return true;
			}
			return AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result);
		}

		/// <summary>
		/// Lists a model's OutputChannelId once for each definition that uses the channel as
		/// dependent. DoAnnounce uses these ids as keys for the dependent's metadata and
		/// description.
		/// </summary>
		internal static List<string> GetDependentModels(string channelId, IEnumerable<RegressionModelDefinition> regressionModels)
		{
			List<string> list = new List<string>();
			foreach (RegressionModelDefinition regressionModel in regressionModels)
			{
				foreach (RegressionSeriesDefinition definition in regressionModel.SeriesDefinitions.Definitions)
				{
					if (definition.ChannelId == channelId && definition.IsDependentSeries)
					{
						list.Add(regressionModel.OutputChannelId);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Adds a blank separator when rows already exist, then a header row and a message row,
		/// each padded to the column count.
		/// </summary>
		private static void SetErrorReportResult(string reportName, string message, List<ReportRow> rows, int columns)
		{
			if (rows.Count > 0)
			{
				rows.Add(MakeReportRow(columns));
			}
			rows.AddRange(new ReportRow[2]
			{
				MakeReportRow(columns, new StaticTextCell(reportName, null, ReportCellStyle.Header)),
				MakeReportRow(columns, new StaticTextCell(message))
			});
		}

		/// <summary>
		/// An empty 0 x 0 matrix carrying the error text, so the matrix view shows the message
		/// instead of stale values.
		/// </summary>
		private static void SetErrorMatrixResult(CalculationResult result, string error)
		{
			List<string> descriptions = new List<string>();
			result.MatrixResult = new MatrixResult(new Matrix(0, 0), ordinalSeries: true, descriptions, descriptions, error);
		}

		/// <summary>
		/// Appends the full report for one fitted model: summary statistics, a coefficient table
		/// and a legend that maps short names to series descriptions. It also assigns
		/// result.ReportGridData from the rows. It returns the legend descriptions, one per
		/// coefficient, with the intercept entry first when there is an intercept.
		/// </summary>
		private static string[] SetCalculatedReportResult(CalculationResult result, int columns, int observationCount, int degreesOfFreedom, RegressionCalculationContainer calculations, double standardErrorOfForecasts, Vector betas, Vector standardErrors, RegressionInputData input, SeriesIntersection seriesIntersection, string reportName, List<ReportRow> rows, bool noIntercept)
		{
			if (rows.Count > 0)
			{
				ReportRow item = MakeReportRow(columns);
				rows.Add(item);
			}
			string startDateString = seriesIntersection.StartDateString;
			string endDateString = seriesIntersection.EndDateString;
			rows.Add(MakeReportRow(columns, new StaticTextCell(reportName, null, ReportCellStyle.Header)));
			input.Dependent.MetaAttributes.TryGetFirstValue<string>("AnalysesDescription", out var value);
			string value2 = (input.Lists.ListFromListId(input.Dependent.ListId)?.Description).JoinNotEmptyWithComma(input.Dependent.Description).JoinNotEmptyWithComma(value);
			rows.Add(MakeReportRow(columns, new StaticTextCell(value2, null, ReportCellStyle.Highlighted)
			{
				SpanSubsequentCells = true
			}));
			rows.Add(MakeReportRow(columns, new StaticTextCell("Estimation sample range", null, ReportCellStyle.Highlighted), new StaticTextCell(startDateString), new StaticTextCell(endDateString)));
			rows.Add(MakeReportRow(columns, new StaticTextCell("Observations", null, ReportCellStyle.Highlighted), new StaticValueCell(observationCount, "#")));
			rows.Add(MakeReportRow(columns, new StaticTextCell("Degrees of freedom", null, ReportCellStyle.Highlighted), new StaticValueCell(degreesOfFreedom, "#")));
			rows.Add(MakeReportRow(columns, new StaticTextCell(noIntercept ? "R2 (no intercept)" : "R2", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.R2, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.R2))));
			rows.Add(MakeReportRow(columns, new StaticTextCell(noIntercept ? "Adjusted R2 (no intercept)" : "Adjusted R2", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.AdjustedR2, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.AdjustedR2))));
			rows.Add(MakeReportRow(columns, new StaticTextCell("F", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.F, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.F))));
			rows.Add(MakeReportRow(columns, new StaticTextCell("P-value (F)", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.P, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.P))));
			rows.Add(MakeReportRow(columns, new StaticTextCell("Sum of squared errors", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.SumOfSquaredErrors, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.SumOfSquaredErrors))));
			rows.Add(MakeReportRow(columns, new StaticTextCell("Standard error of regression", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.StandardError, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.StandardError))));
			// Standard error of forecasts is NaN when nothing was forecast or no forecast overlaps
			// the dependent, and then the row is left out.
			if (!double.IsNaN(standardErrorOfForecasts))
			{
				rows.Add(MakeReportRow(columns, new StaticTextCell("Standard error of forecasts", null, ReportCellStyle.Highlighted), new StaticValueCell(standardErrorOfForecasts, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, standardErrorOfForecasts))));
			}
			rows.Add(MakeReportRow(columns, new StaticTextCell("Durbin-Watson", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.DurbinWatson, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.DurbinWatson))));
			rows.Add(MakeReportRow(columns, new StaticTextCell("AIC", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.Aic, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.Aic))));
			rows.Add(MakeReportRow(columns, new StaticTextCell("HQ", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.HQ, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.HQ))));
			rows.Add(MakeReportRow(columns, new StaticTextCell("Schwarz", null, ReportCellStyle.Highlighted), new StaticValueCell(calculations.Schwarz, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, calculations.Schwarz))));
			rows.Add(MakeReportRow(columns));
			rows.Add(MakeReportRow(columns, StaticTextCell.Empty, new StaticTextCell("Coefficient", null, ReportCellStyle.Highlighted), new StaticTextCell("Standard error", null, ReportCellStyle.Highlighted), new StaticTextCell("t", null, ReportCellStyle.Highlighted), new StaticTextCell("P-value", null, ReportCellStyle.Highlighted)));
			// Short coefficient names in coefficient order, for example "intercept", "x1",
			// "diff(x2)". A "diff" name marks an independent that was differenced.
			List<string> list = new List<string>();
			if (!noIntercept)
			{
				list.Add("intercept");
			}
			for (int i = 0; i < input.Independents.Count; i++)
			{
				bool num = input.CalculateDiffOnChannel(input.Independents[i].Id);
				list.Add(num ? ("diff(x" + (i + 1) + ")") : ("x" + (i + 1)));
			}
			for (int j = 0; j < list.Count; j++)
			{
				// t is the coefficient divided by its standard error. The right tail of F(1, df)
				// at t squared equals the two-sided t-test p-value. For t = 2 the F statistic is
				// 4.
				double num2 = betas[j] / standardErrors[j];
				double num3 = Distributions.FDistributionRight(1.0, degreesOfFreedom, num2 * num2);
				rows.Add(MakeReportRow(columns, new StaticTextCell(list[j], null, ReportCellStyle.Highlighted), new StaticValueCell(betas[j], "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, betas[j])), new StaticValueCell(standardErrors[j], "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, standardErrors[j])), new StaticValueCell(num2, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, num2)), new StaticValueCell(num3, "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, num3))));
			}
			rows.Add(MakeReportRow(columns));
			rows.Add(MakeReportRow(columns, new StaticTextCell("Legend", null, ReportCellStyle.Highlighted)));
			List<string> list2 = new List<string>();
			if (noIntercept)
			{
				// Without an intercept, legend names and coefficients both start with x1, so index
				// k matches directly.
				for (int k = 0; k < input.Independents.Count; k++)
				{
					ChannelCalculationResult channelCalculationResult = input.Independents[k];
					string text = (input.Lists.ListFromListId(channelCalculationResult.ListId)?.Description).JoinNotEmptyWithComma(channelCalculationResult.Description);
					list2.Add(text);
					rows.Add(MakeReportRow(columns, new StaticTextCell(list[k], null, ReportCellStyle.Highlighted), new StaticTextCell(text)
					{
						SpanSubsequentCells = true
					}));
				}
			}
			else
			{
				// With an intercept the first description belongs to the intercept and is built
				// from the dependent's description. The loop starts at 1 because list[0] is
				// "intercept".
				list2.Add((input.Lists.ListFromListId(input.Dependent.ListId)?.Description).JoinNotEmptyWithComma(input.Dependent.Description).AppendWithSquareBrackets("intercept"));
				for (int l = 1; l <= input.Independents.Count; l++)
				{
					ChannelCalculationResult channelCalculationResult2 = input.Independents[l - 1];
					string text2 = (input.Lists.ListFromListId(channelCalculationResult2.ListId)?.Description).JoinNotEmptyWithComma(channelCalculationResult2.Description);
					list2.Add(text2);
					rows.Add(MakeReportRow(columns, new StaticTextCell(list[l], null, ReportCellStyle.Highlighted), new StaticTextCell(text2)
					{
						SpanSubsequentCells = true
					}));
				}
			}
			result.ReportGridData = new ReportGridData(columns, rows);
			return list2.ToArray();
		}

		/// <summary>
		/// Pads a row with empty cells up to the column count. With 5 columns and 2 cells, 3 empty
		/// cells are added. More cells than columns throws.
		/// </summary>
		private static ReportRow MakeReportRow(int columns, params Cell[] cells)
		{
			if (columns - cells.Length < 0)
			{
				throw new ArgumentException("You can't have more cells than columns!");
			}
			List<IReportCell> list = new List<IReportCell>(cells);
			for (int i = 0; i < columns - cells.Length; i++)
			{
				list.Add(StaticTextCell.Empty);
			}
			return new ReportRow(list);
		}

		/// <summary>
		/// Shifts each estimate by a constant number of standard errors. With standard error 2 and
		/// factor 1.5, upper adds 3 and lower subtracts 3.
		/// </summary>
		internal static Vector CalculateStdDev(Vector estimation, double standardError, double factor, bool doUpper)
		{
			double num = standardError * factor * (doUpper ? 1 : (-1));
			double[] array = new double[estimation.Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = estimation[i] + num;
			}
			return new Vector(array);
		}

		/// <summary>
		/// Returns the confidence half-width for each forecast step. The critical value is the
		/// square root of the inverse F(1, df) at 1 - p/100, which is the two-sided t quantile; p =
		/// 95 asks for 0.05. Each step builds the regressor row [1, x1, ..., xk] and scales the
		/// critical value by the standard error times sqrt(1 + x' C x).
		/// </summary>
		private static Vector CalculateForecastConfidenceDiffVector(PartialVector[] forecastVector, int forecasts, double confidenceProbability, int degreesOfFreedom, double standardError, Matrix covarianceMatrix)
		{
			double[] array = new double[forecasts];
			Vector vector = new Vector(new double[forecastVector.Length]);
			double num = Math.Sqrt(Distributions.FDistributionInverse(1.0, degreesOfFreedom, 1.0 - confidenceProbability / 100.0));
			for (int i = 0; i < array.Length; i++)
			{
				for (int j = 0; j < vector.Count; j++)
				{
					if (j == 0)
					{
						vector[j] = 1.0;
					}
					else
					{
						// Reads the i-th forecast input of independent j; slot 0 is the constant 1
						// and is never read from forecastVector.
						vector[j] = ((Vector)forecastVector[j])[i];
					}
				}
				double num2 = num * standardError * Math.Sqrt(1.0 + covarianceMatrix.LeftRightMultiply(vector));
				array[i] = num2;
			}
			return new Vector(array);
		}

		/// <summary>
		/// Same as the intercept version, but the regressor row holds only the independents, read
		/// from slots 1 upward, to match the smaller matrix without a constant term.
		/// </summary>
		private static Vector CalculateForecastConfidenceDiffVectorNoIntercept(PartialVector[] forecastVector, int forecasts, double confidenceProbability, int degreesOfFreedom, double standardError, Matrix covarianceMatrix)
		{
			double[] array = new double[forecasts];
			Vector vector = new Vector(new double[forecastVector.Length - 1]);
			double num = Math.Sqrt(Distributions.FDistributionInverse(1.0, degreesOfFreedom, 1.0 - confidenceProbability / 100.0));
			for (int i = 0; i < array.Length; i++)
			{
				for (int j = 0; j < vector.Count; j++)
				{
					vector[j] = ((Vector)forecastVector[j + 1])[i];
				}
				double num2 = num * standardError * Math.Sqrt(1.0 + covarianceMatrix.LeftRightMultiply(vector));
				array[i] = num2;
			}
			return new Vector(array);
		}

		internal static MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, MetaAttributeCollection metaAttributes)
		{
			return CreateChannelMetaAttributes(analysisDescription, metaAttributes, null, null, null);
		}

		/// <summary>
		/// Returns null when the description is empty or no source metadata exists. DoAnnounce uses
		/// that null to detect a model without a dependent. Otherwise it returns a read-only copy
		/// with the description appended to any existing "AnalysesDescription" and optional graph
		/// hints added. For example, "Sales" with "predicted" gives "Sales, predicted".
		/// </summary>
		internal static MetaAttributeCollection CreateChannelMetaAttributes(string analysisDescription, MetaAttributeCollection metaAttributes, string groupHint, GraphGroupType? typeHint, int? sortOrderHint)
		{
			if (string.IsNullOrEmpty(analysisDescription) || metaAttributes == null)
			{
				return null;
			}
			MetaAttributeCollection metaAttributeCollection = new MetaAttributeCollection(metaAttributes, byReference: false);
			if (!string.IsNullOrEmpty(analysisDescription))
			{
				string text = ((!metaAttributes.TryGetFirstValue<string>("AnalysesDescription", out var value)) ? analysisDescription : (value + ", " + analysisDescription));
				metaAttributeCollection.Add("AnalysesDescription", text);
			}
			if (groupHint != null)
			{
				metaAttributeCollection.Add("CalendarGraphHintGroup", groupHint);
			}
			if (typeHint.HasValue)
			{
				metaAttributeCollection.Add("CalendarGraphHintType", GraphGroupTypeHelper.GraphGroupTypeToString(typeHint.Value));
			}
			if (sortOrderHint.HasValue)
			{
				metaAttributeCollection.Add("CalendarGraphHintSortOrder", sortOrderHint.Value);
			}
			metaAttributeCollection.MakeReadOnly();
			return metaAttributeCollection;
		}

		/// <summary>
		/// Updates each pass-through output channel from the current input: it either rebinds the
		/// channel's series to the common calendar or copies the input's error message.
		/// </summary>
		internal static void SetSeriesOrErrorValuesOnNonIncludedChannels(SeriesCalendar newCalendar, RegressionAnalysisState state, CalculationResult inputData)
		{
			foreach (ChannelCalculationResult timeSeries in inputData.TimeSeries.ChannelCalculationResults)
			{
				if (!state.PassThroughChannels.TryGetValue(timeSeries.Id, out var value))
				{
					continue;
				}
				// When no valid model produced a common calendar, the first pass-through channel
				// with a series lends its calendar, and that calendar is then used for all later
				// channels as well.
				if (newCalendar == null && timeSeries.Series != null)
				{
					newCalendar = timeSeries.Series.Calendar;
				}
				if (string.IsNullOrEmpty(timeSeries.ErrorMessage))
				{
					string name = timeSeries.Series.Name;
					string primaryName = timeSeries.Series.PrimaryName;
					ObservationValueCollection observations = timeSeries.Series.Observations;
					MetaAttributeCollection metaAttributes = timeSeries.Series.MetaAttributes;
					Series series = new Series(name, primaryName, observations, newCalendar, metaAttributes);
					value.Series = series;
				}
				else
				{
					value.ErrorMessage = timeSeries.ErrorMessage;
				}
			}
		}

		/// <summary>
		/// Builds input data for each model while one shared range collects the spans of every
		/// series to be output. That range and the inputs decide the common calendar. Forecast
		/// series are then created on that calendar and each model is validated. When no model is
		/// valid, the calendar is set back to null.
		/// </summary>
		private static List<RegressionInputData> GetInputDataForAllModels(IEnumerable<InternalChannelSettings> internalChannels, RegressionAnalysisState state, RegressionProperties commonProperties, out SeriesCalendar commonCalendar)
		{
			List<RegressionInputData> list = new List<RegressionInputData>();
			RequiredRegressionCalendarRange range = default(RequiredRegressionCalendarRange);
			foreach (RegressionModelDefinition regressionModel in commonProperties.Models.RegressionModels)
			{
				RegressionInputData inputDataForModel = GetInputDataForModel(internalChannels, state, regressionModel, commonProperties.OutputDependentSeries, commonProperties.OutputIndependentSeries, commonProperties.Models.RegressionModels.Count > 1, ref range);
				inputDataForModel.ValidateCalculationRange();
				list.Add(inputDataForModel);
			}
			commonCalendar = RegressionCalendarHelper.GetRegressionCalendar(list, commonProperties.OutputDependentSeries, range.StartIndex, range.EndIndex);
			bool flag = false;
			foreach (RegressionInputData item in list)
			{
				CreateForecastSeries(commonCalendar, item);
				item.Validate(item.Model.DoForecasts && item.Model.DoDynamicForecasts, item.Model.ForecastEndTime);
				flag |= item.IsValid;
			}
			if (!flag)
			{
				commonCalendar = null;
			}
			return list;
		}

		/// <summary>
		/// Collects one model's dependent and independent inputs from the channels included in the
		/// regression. It expands lag specifications into shifted copies and adds invalid inputs as
		/// independents carrying an error message. Along the way it registers output series spans
		/// in range. Channels not included in this model are skipped, but pass-through channels
		/// still widen the range.
		/// </summary>
		internal static RegressionInputData GetInputDataForModel(IEnumerable<InternalChannelSettings> internalChannels, RegressionAnalysisState state, RegressionModelDefinition model, bool outputDependentSeries, bool outputIndependentSeries, bool severalModels, ref RequiredRegressionCalendarRange range)
		{
			RegressionInputData regressionInputData = new RegressionInputData(model, severalModels);
			string text = string.Empty;
			if (regressionInputData.HasSeveralModels)
			{
				text = ", " + model.ModelName;
			}
			using IEnumerator<InternalChannelSettings> enumerator = internalChannels.GetEnumerator();
			while (enumerator.MoveNext())
			{
				InternalChannelSettings channelSetting = enumerator.Current;
				if (state.ActualInputChannelSettings.ContainsKey(channelSetting.Id))
				{
					RegressionSeriesDefinition regressionSeriesDefinition = model.SeriesDefinitions.Definitions.FirstOrDefault((RegressionSeriesDefinition a) => a.ChannelId == channelSetting.Id);
					if (!regressionSeriesDefinition.IncludeInRegressionCalculation)
					{
						continue;
					}
					RegressionLagRange regressionLagRange = new RegressionLagRange();
					string text2;
					if (regressionSeriesDefinition.IsDependentSeries)
					{
						// Counted for each dependent definition found, so validation can see when
						// a model has none or several.
						regressionInputData.NumberOfDependents++;
						regressionInputData.Dependent = channelSetting.ParentCalculationResult;
						if (outputDependentSeries)
						{
							Series dependentSeries = regressionInputData.Dependent.Series;
							if (dependentSeries != null)
							{
								range.RegisterRange(dependentSeries.Observations);
							}
						}
						text2 = regressionSeriesDefinition.DependentLagRangeSpecification;
					}
					else
					{
						text2 = regressionSeriesDefinition.LagRangeSpecification;
					}
					// An input with an error is added as an independent with no observations, even
					// when it is the dependent, so that its error reaches the model's validation.
					if (!string.IsNullOrEmpty(channelSetting.ParentCalculationResult.ErrorMessage))
					{
						regressionInputData.AddIndependent(channelSetting.ParentCalculationResult, null, isDependentSeries: false, regressionSeriesDefinition.DiffMethod);
						continue;
					}
					regressionLagRange.UpdateFromSpecificationText(text2);
					// An empty lag specification is invalid, and so is a dependent whose lag range
					// starts below zero.
					if (string.IsNullOrEmpty(text2) || (regressionSeriesDefinition.IsDependentSeries && regressionLagRange.From < 0))
					{
						string id = channelSetting.ParentCalculationResult.Id;
						string description = channelSetting.ParentCalculationResult.Description;
						MetaAttributeCollection metaAttributes = channelSetting.ParentCalculationResult.MetaAttributes;
						ChannelCalculationResult calcResult = new ChannelCalculationResult(id, id, description, metaAttributes)
						{
							ErrorMessage = "Lag range is invalid for channel " + description
						};
						regressionInputData.AddIndependent(calcResult, null, isDependentSeries: false, RegressionDiffCalculationMethod.NoDiff);
						continue;
					}
					if (regressionLagRange.HasLags)
					{
						ObservationValueCollection observations = channelSetting.ParentCalculationResult.Series.Observations;
						MetaAttributeCollection observationsMetaAttributes = channelSetting.ParentCalculationResult.MetaAttributes;
						foreach (int item in regressionLagRange.Lags)
						{
							// Lag 0 of the dependent would regress the dependent on itself, so it
							// is skipped. Positive dependent lags become independents.
							if (regressionSeriesDefinition.IsDependentSeries && item == 0)
							{
								continue;
							}
							// Shifting the start index by the lag moves every value later. With a
							// series starting at 10 and lag 2 the copy starts at 12, so the value
							// from time t appears at t + 2.
							ObservationValueCollection observations2 = new ObservationValueCollection(observations, observations.StartIndex + item);
							string text3 = "Lag " + item + text;
							MetaAttributeCollection analysesDescription = CreateChannelMetaAttributes(text3, observationsMetaAttributes);
							string description2 = channelSetting.ParentCalculationResult.Description + ", " + text3;
							// Each lag gets a new channel id, so several lags of one series stay
							// separate independents.
							string id2 = Manuscript.CreateChannelId();
							ChannelCalculationResult channelCalculationResult = new ChannelCalculationResult(id2, id2, description2, analysesDescription);
							if (outputIndependentSeries)
							{
								Series lagSeries = channelCalculationResult.Series;
								if (lagSeries != null)
								{
									range.RegisterRange(lagSeries.Observations);
								}
							}
							regressionInputData.AddIndependent(channelCalculationResult, observations2, regressionSeriesDefinition.IsDependentSeries, regressionSeriesDefinition.DiffMethod);
						}
					}
					else if (!regressionSeriesDefinition.IsDependentSeries)
					{
						ChannelCalculationResult channelCalculationResult2 = new ChannelCalculationResult(channelSetting.ParentCalculationResult);
						if (outputIndependentSeries && channelCalculationResult2.Series != null)
						{
							range.RegisterRange(channelCalculationResult2.Series.Observations);
						}
						regressionInputData.AddIndependent(channelCalculationResult2, channelSetting.ParentCalculationResult.Series.Observations);
					}
					if (regressionSeriesDefinition.DiffMethod != 0)
					{
						regressionInputData.AddDifferentialChannelId(channelSetting.Id, regressionSeriesDefinition.DiffMethod);
					}
				}
				if (state.PassThroughChannels.ContainsKey(channelSetting.Id))
				{
					Series passThroughSeries = channelSetting.ParentCalculationResult.Series;
					if (passThroughSeries != null)
					{
						range.RegisterRange(passThroughSeries.Observations);
					}
				}
			}
			return regressionInputData;
		}

		/// <summary>
		/// Puts each error-free independent's observations and the dependent onto the common
		/// calendar. It does nothing when there is no calendar or the dependent has no series. The
		/// dependent is replaced by a new result built from the old one, so the input channel's own
		/// series is not reassigned.
		/// </summary>
		internal static void CreateForecastSeries(SeriesCalendar commonCalendar, RegressionInputData data)
		{
			if (commonCalendar == null)
			{
				return;
			}
			if (data.Dependent?.Series != null)
			{
				foreach (ChannelCalculationResult item in data.Independents.Where((ChannelCalculationResult x) => string.IsNullOrEmpty(x.ErrorMessage)))
				{
					// The observations come from the table filled by AddIndependent, which holds
					// the shifted lag copies and not the original series.
					ObservationValueCollection observationValueCollection = data.ObservationsTable[item.Id];
					Series series = new Series(item.Id, null, observationValueCollection, commonCalendar, item.MetaAttributes);
					item.Series = series;
				}
				Series series2 = data.Dependent.Series;
				data.Dependent = new ChannelCalculationResult(data.Dependent)
				{
					Series = new Series(series2.Name, series2.PrimaryName, series2.Observations, commonCalendar, series2.MetaAttributes)
				};
			}
		}
	}
}
