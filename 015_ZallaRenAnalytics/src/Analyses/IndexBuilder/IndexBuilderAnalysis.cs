using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
   public class IndexBuilderAnalysis : IAnalysis
   {
      public static IndexBuilderAnalysisInformation IndexBuilderAnalysisInformation { get; } =
         new IndexBuilderAnalysisInformation();

      private readonly IConverter m_converter;
      private readonly IEntityDefinitionCollectionSource m_definitionCollectionSource;
      private readonly IDictionaryAttributeCollectionSource m_attributes;
      private readonly UsageStatistics.IUsageCounter m_usageCounter;

      public IndexBuilderAnalysis(IConverter converter,
                                  UsageStatistics.IUsageCounter usageCounter,
                                  IEntityDefinitionCollectionSource definitionCollectionSource,
                                  IDictionaryAttributeCollectionSource attributes)
      {
         m_converter = converter;
         m_definitionCollectionSource = definitionCollectionSource;
         m_attributes = attributes;
         m_usageCounter = usageCounter;
         usageCounter.Increment("Framework.Analysis.IndexBuilder");
      }

      #region IAnalysis Members

      /// <inheritdoc />
      public IAnalysisInformation AnalysisInformation => IndexBuilderAnalysisInformation;

      /// <inheritdoc />
      public bool NeedDataForAnnouncement => false;

      #endregion

      /// <inheritdoc />
      public async Task<bool> DoAnnounce(ICalculationCoordinator coordinator,
                                         object taskId,
                                         AnalysisProperties analysisProperties,
                                         CalculationResult inputData,
                                         CalculationResult result)
      {
         // Nothing to announce again if no time series of the parent analysis has changed
         if (!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
         {
            return true;
         }

         // Clear all state, we will announce new stuff again
         result.ClearAll();

         // Initiate and set all current variables
         result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

         // Load the properties for the index builder
         var commonProperties = new IndexBuilderProperties();
         analysisProperties.LoadRecord(commonProperties, m_converter);

         // Store any lists that are not the ordinal
         AnalysisHelper.StoreListsAsInternalSettings<IndexBuilderChannelProperties>(m_converter, inputData, 
            analysisProperties, result, l => !l.IsOrdinal);

         // Init
         var includedTimeSeries = new List<ChannelCalculationResult>();

         // Get the calculator
         var calculator = GetCalculator(commonProperties);

         // Create an internal state that will be stored for later, we will put the calculator on it
         var state = new IndexBuilderInternalCalculationState(calculator)
         {
            // Store the properties for calculation
            Properties = commonProperties
         };

         // Store the internal state so we can pick it up when announcing and calculating
         result.InternalSettings = state;

         var inputTimeSeries = inputData.TimeSeries.ChannelCalculationResults;
         // Every input channel starts as a passthrough candidate, and channels are taken out below
         // as they are consumed by the index. ToDictionary throws if two input channels share an
         // Id.
         var passthroughChannels =
            inputTimeSeries.ToDictionary(x => x.Id);

         // We only need to go through the channels if an index method is selected
         if (commonProperties.Method != IndexBuilderMethod.None)
         {
            // Go through the available time series
            foreach (var inputChannel in inputTimeSeries)
            {
               // abort quickly if we have a stop
               if (coordinator.CancellationPending)
               {
                  return false;
               }

               // Load the channel properties 
               var channelProperties = AnalysisHelper.LoadChannelPropertiesAndStoreSettingsWithProperty<IndexBuilderChannelProperties>(
                  m_converter, result, analysisProperties, inputChannel, null);

               await AnalysisHelper.MapLists(channelProperties, inputChannel, inputData.Lists,
                  c => c.WeightSeriesChannelId, (c, value) => c.WeightSeriesChannelId = value, m_attributes, 
                  coordinator.CancellationToken).ConfigureAwait(false);

               // With adaptive weights, a list-derived channel that has no weight series and a
               // missing-input mode of remove is dropped from both the calculation and the output.
               if (commonProperties.Method == IndexBuilderMethod.IndexSeriesWeights && 
                   channelProperties.WeightSeriesChannelId == null &&
                   inputChannel.ListId != null &&
                   commonProperties.SelectedMissingInputMode == MissingInputMode.Exclude)
                  
               {
                  passthroughChannels.Remove(inputChannel.Id);
                  continue;
               }

               // If the weight series is set to the list, we should use the index channel instead
               if (channelProperties.WeightSeriesChannelId != null &&
                   channelProperties.WeightSeriesChannelId == inputChannel.ListId)
               {
                  // The weight points at the list, so each member uses its own channel as the
                  // weight series.
                  channelProperties.WeightSeriesChannelId = inputChannel.Id;
               }

               // Check if it is included
               if (channelProperties.IsIncluded)
               {
                  // Store the channel properties to be used later
                  state.ChannelProperties.Add(inputChannel.Id, channelProperties);

                  includedTimeSeries.Add(inputChannel);

                  if (!commonProperties.IncludeInputSeriesAsOutput)
                  {
                     // Included inputs are hidden from the output unless the user asked to keep
                     // them. Their weight series are also hidden, but only when the calculator
                     // reads weight series.
                     passthroughChannels.Remove(inputChannel.Id);

                     // User weighted methods will not use the weight series, hence no need to pass it through.
                     if (calculator.UsesWeightSeries && !string.IsNullOrEmpty(channelProperties.WeightSeriesChannelId))
                     {
                        passthroughChannels.Remove(channelProperties.WeightSeriesChannelId);
                     }
                  }
               }
            }
         }

         // Pass the meta attributes from the input to the output
         foreach (var inputChannel in passthroughChannels.Values.Select(
            channel => new ChannelCalculationResult(channel)))
         {
            result.TimeSeries.StoreChannelCalculationResult(inputChannel);
         }

         if (commonProperties.IncludeInputSeriesAsOutput || commonProperties.Method == IndexBuilderMethod.None)
         {
            // Pass the input lists to the output
            inputData.CopyLists(result, l => !l.IsOrdinal);
         }
         else
         {
            // Filter out passthrough lists
            inputData.CopyPassThroughLists(result, passthroughChannels.Values);
         }

         // With no method or no included channel, no index channel is registered. DoCalculate then
         // finds no output channel and only fills in the passthrough channels.
         if (commonProperties.Method == IndexBuilderMethod.None || includedTimeSeries.Count == 0)
         {
            return true;
         }

         // Intersect the meta attributes
         var metaAttributes =
            includedTimeSeries.Where(t => t.MetaAttributes != null)
               .Select(t => t.MetaAttributes)
               .IntersectAttributesForCalculatedSeries(m_definitionCollectionSource, new[] { "Unit", "DisplayUnit" });

         // Make the meta attributes immutable
         metaAttributes.MakeReadOnly();
         metaAttributes.MakeCalculatedReadOnly();

         // Get the description of the index
         var seriesDescription = commonProperties.ActualIndexSeriesDescription;

         // Get the description of the calculation
         var analysisDescription = calculator.AnalysisLegendDescription;

         // Create meta attributes for the channel
         var channelAttributes = CreateChannelMetaAttributes(
            seriesDescription, analysisDescription, metaAttributes);

         // Create the output channel
         var outputChannel = new ChannelCalculationResult(
            commonProperties.IndexChannelId, commonProperties.IndexChannelId,
            seriesDescription,
            channelAttributes, false, null);

         // Register it to the output
         result.TimeSeries.StoreChannelCalculationResult(outputChannel);

         return true;
      }

      /// <inheritdoc />
      public Task<bool> DoCalculate(ICalculationCoordinator coordinator,
                                    object taskId,
                                    AnalysisProperties analysisProperties,
                                    CalculationResult inputData,
                                    CalculationResult result)
      {
         // Get the internal state from before
         if (!(result.InternalSettings is IndexBuilderInternalCalculationState state) || !state.CalculationNeeded)
         {
            return TaskUtilities.CompletedTrue;
         }

         // Init variables from properties
         var commonProperties = state.Properties;

         // Pass all data to output if we dont calculate anything
         if (commonProperties.Method == IndexBuilderMethod.None)
         {
            AddInputResultToOutput(result, inputData);
            return TaskUtilities.CompletedTrue;
         }

         // Intersect
         var hasError = false;
         SeriesCalendar inputCalendar = null;
         var series = new List<IndexBuilderComponent>();
         var weights = new List<IndexBuilderComponent>();

         // Convert to list since we need to access the items best as lists
         var inputChannels =  inputData.TimeSeries.ChannelCalculationResults.ToList();
         foreach (var channelCalculationResult in inputChannels)
         {
            // Don't calculate anymore, we are cancelled
            if(coordinator.CancellationPending)
            {
               return TaskUtilities.CompletedFalse;
            }

            if (!state.ChannelProperties.TryGetValue(
               channelCalculationResult.Id, 
               out var channelProperties))
            {
               continue;
            }

            if (!string.IsNullOrEmpty(channelCalculationResult.ErrorMessage))
            {
               hasError = true;
               continue;
            }

            // The calendar of the last usable included channel is used for everything. The
            // included series are expected to share one calendar.
            inputCalendar = channelCalculationResult.Series.Calendar;

            series.Add(new IndexBuilderComponent(
               channelCalculationResult.Series, channelProperties,
               channelCalculationResult.Id));

            // When weight series are used, weights stays index-aligned with series: every added
            // series gets exactly one weight entry. An entry built from nulls stands for a missing
            // weight.
            if (state.Calculator.UsesWeightSeries)
            {
               if (string.IsNullOrEmpty(channelProperties.WeightSeriesChannelId))
               {
                  weights.Add(new IndexBuilderComponent(null,null,null));
                  continue;
               }

               var weightChannel = inputData.TimeSeries.FindChannelCalculationResult(
                  channelProperties.WeightSeriesChannelId);
               if (weightChannel == null)
               {
                  // Can't find the channel, default to 1.0 as the weight
                  weights.Add(new IndexBuilderComponent(null, null, null));
                  continue;
               }

               if (!string.IsNullOrEmpty(weightChannel.ErrorMessage))
               {
                  hasError = true;
                  weights.Add(new IndexBuilderComponent(null, null, null));
                  continue;
               }

               weights.Add(new IndexBuilderComponent(weightChannel.Series, 
                  channelProperties, channelProperties.WeightSeriesChannelId));
            }
         }

         // Get the output channel
         var outputChannel = result.TimeSeries.FindChannelCalculationResult(
            commonProperties.IndexChannelId);

         // Create the user weights list and align the weights
         var userWeights = ConstructListOfWeights(commonProperties, series, inputCalendar);

         // An error in any input, including a weight channel, swaps in a calculator that only
         // reports the error. It is still initialised and used for the range and the calendar.
         IndexCalculator calculator = hasError
            ? new ErrorIndexCalculator("There is an error in one or more of the input series")
            : state.Calculator;

         // Initiate the calculator
         calculator.Initialize(series, weights, userWeights, outputChannel?.MetaAttributes);

         // Get the timeseries to apply to output if needed
         var inputTimeSeries = commonProperties.IncludeInputSeriesAsOutput ?
            inputChannels : inputChannels.Where(c => !state.ChannelProperties.ContainsKey(c.Id)).ToList();
         // Get the output range and output calendar
         GetIndexRangeAndCalendar(commonProperties, inputTimeSeries, inputCalendar,
            calculator, out var rangeIndex, out var outputCalendar);

         // Set up the passthrough lists                  
         SetupPassThroughResults(result, inputChannels, outputCalendar, commonProperties.IndexChannelId);

         // This runs even when the index is not produced, so the state records the output
         // frequency, which is None without a calendar.
         state.CalculationsAreDone(outputCalendar?.Frequency ?? SeriesCalendarFrequency.None);

         // Bail if we dont have any output channel, either because its outputted or since the calculation of properties did not yield any output channel
         if (outputChannel == null)
         {
            return TaskUtilities.CompletedTrue;
         }

         // Just return the error message if we already know we have one
         if (hasError)
         {
            // Errors are checked before the empty and range checks, so an erroring input always
            // wins over the other messages.
            outputChannel.ErrorMessage = "There is an error in one ore more of the input series";
            return TaskUtilities.CompletedTrue;
         }

         // Bail if we have no time series to calculate from
         if (series.Count == 0)
         {
            return TaskUtilities.CompletedTrue;
         }

         // Bail if range start is after end 
         if (rangeIndex.Second < rangeIndex.First)
         {
            outputChannel.ErrorMessage = "The start of the calculation range is after the end";
            return TaskUtilities.CompletedTrue;
         }

         try
         {
            // Do the calculation, passing the calendar, and the range of indexes, also pass the coordinator so we can cancel
            calculator.Calculate(outputCalendar, rangeIndex.First, rangeIndex.Second, coordinator);
            
            // If we are cancelled after calculation output nothing and return false
            if (coordinator.CancellationPending)
            {
               return TaskUtilities.CompletedFalse;
            }

            // Apply the output
            outputChannel.Series = calculator.IndexSeries;
         }
         catch (CalculationException e)
         {
            outputChannel.ErrorMessage = e.Message;
         }

         return TaskUtilities.CompletedTrue;
      }

      private static IReadOnlyList<Pair<int, List<double>>> ConstructListOfWeights(IndexBuilderProperties properties,
                                                                        List<IndexBuilderComponent> includedTimeSeries,
                                                                        SeriesCalendar calendar)
      {
         if (calendar == null)
         {
            return Array.Empty<Pair<int, List<double>>>();
         }

         // Each custom weight set becomes a calendar index paired with one weight per included
         // series, in the same order as series. Channels without a weight get 0.0.
         var weightList = new List<Pair<int, List<double>>>(properties.CustomWeightProperties.CustomWeights.Count);

         foreach (var customWeight in properties.CustomWeightProperties.CustomWeights)
         {
            var weightLookup = customWeight.CustomWeights.ToDictionary(
               c => c.WeightChannelId, c => c.Weight);

            var weights = includedTimeSeries.Select(t => weightLookup.TryGetValue(t.ChannelId, out var weight) ? weight : 0.0).ToList();

            var date = customWeight.StartTime;
            var index = calendar.GetIndexFromTime(date);
            weightList.Add(Pair.Create(index, weights));
         }

         // Sets that resolve to the same calendar index are duplicates, and only the first one is
         // kept. The result is sorted by start index.
         return weightList.Distinct(UserWeightComparer).OrderBy(x => x.First).ToList();
      }

      private static readonly DelegatedEqualityComparer<Pair<int, List<double>>> UserWeightComparer =
         new DelegatedEqualityComparer<Pair<int, List<double>>>((x, y) => x.First == y.First, x => x.First);

      private static void AddInputResultToOutput(CalculationResult result, CalculationResult inputData)
      {
         // Add all non list channels to the output
         foreach (var inputChannel in inputData.TimeSeries.ChannelCalculationResults)
         {
            // Every input channel must already have an output channel from DoAnnounce. A channel
            // that is missing signals that the two steps are out of sync.
            var outputChannel = result.TimeSeries.FindChannelCalculationResult(inputChannel.Id);
            if (outputChannel == null)
            {
               throw new InvalidOperationException("Could not find expected calculation result");
            }

            outputChannel.Series = inputChannel.Series;
            outputChannel.ErrorMessage = inputChannel.ErrorMessage;
         }
      }

      private static void GetIndexRangeAndCalendar(
        IndexBuilderProperties commonProperties,
        IEnumerable<ChannelCalculationResult> inputSeries,
        SeriesCalendar inputCalendar, IndexCalculator calculator,
        out Pair<int,int> rangeIndex,
        out SeriesCalendar outputCalendar)
      {
         if (inputCalendar == null)
         {
            rangeIndex = Pair.Create(0, 0);
            outputCalendar = null;
            return;
         }

         // The shortest-series trimming only applies at an end that the user has not fixed
         // explicitly.
         var range = calculator.CalculateRange(
            inputCalendar,
            commonProperties.StartAtShortest && commonProperties.CalculationRangeStart.IsEmpty,
            commonProperties.EndAtShortest && commonProperties.CalculationRangeEnd.IsEmpty);

         var rangeIndexStart = commonProperties.CalculationRangeStart.GetCalendarIndex(inputCalendar, false);
         // The +1 turns the inclusive end index into an exclusive one. For example, an end date at
         // index 9 gives 10.
         var rangeIndexEnd = commonProperties.CalculationRangeEnd.GetCalendarIndex(inputCalendar, true) + 1;

         // The calculation range is the overlap of the calculator's range and the user's range.
         rangeIndex = Pair.Create(Math.Max(range.First, rangeIndexStart), Math.Min(range.Second, rangeIndexEnd));

         var outputStart = rangeIndex.First;
         var outputEnd = rangeIndex.Second;

         // Get the full range explicitly from input series range, 
         foreach (var observationRange in inputSeries.Where(
            x => x.Series != null).Select(x => x.Series.Observations))
         {
            if (observationRange.StartIndex < outputStart)
            {
               outputStart = observationRange.StartIndex;
            }

            var end = (observationRange.StartIndex + observationRange.Count);
            if (end > outputEnd)
            {
               outputEnd = end;
            }
         }

         var inputEnd = inputCalendar.StartIndex + inputCalendar.Count;
         if (outputStart == inputCalendar.StartIndex && outputEnd == inputEnd)
         {
            // Range is the same, just use the original
            outputCalendar = inputCalendar;
         }
         else
         {
            // The offset shifts the start, and the size is the growth at the end. For example, an
            // input calendar at 10..20 with output at 8..22 gives offset -2 and size 2.
            var offset = outputStart - inputCalendar.StartIndex;
            var size = outputEnd - inputEnd;
            outputCalendar = new SeriesCalendar(inputCalendar, offset, size);
         }
      }

      private static void SetupPassThroughResults(CalculationResult result,
         List<ChannelCalculationResult> inputChannels,
         SeriesCalendar outputCalendar,
                            string indexChannelId)
      {
         foreach (var output in result.TimeSeries.ChannelCalculationResults.Where(t => t.Id != indexChannelId))
         {
            var input = inputChannels.FirstOrDefault(c => c.Id == output.Id);
            // FirstOrDefault returns null if the output channel has no matching input. The index
            // channel is excluded beforehand for that reason.
            if (input.Series == null)
            {
               output.ErrorMessage = input.ErrorMessage;
               continue;
            }

            // The existing series is reused when the calendar is unchanged. Otherwise the same
            // observations are re-wrapped on the widened calendar.
            if (outputCalendar == null || input.Series.Calendar == outputCalendar)
            {
               output.Series = input.Series;
            }
            else
            {
               output.Series = new Series(input.Series.Name, input.Series.PrimaryName, input.Series.Observations,
                  outputCalendar, input.Series.MetaAttributes);
            }
         }
      }

      private IndexCalculator GetCalculator(IndexBuilderProperties commonProperties)
      {
         switch (commonProperties.Method)
         {
            case IndexBuilderMethod.IndexConstantWeights:
               var constantWeights = new ConstantWeightIndexCalculator(commonProperties);
               m_usageCounter.Increment("Framework.Analysis.IndexBuilder.IndexConstantWeights");
               return constantWeights;
            case IndexBuilderMethod.IndexSeriesWeights:            
               var seriesWeights = new SeriesWeightIndexCalculator(commonProperties);
               m_usageCounter.Increment("Framework.Analysis.IndexBuilder.IndexSeriesWeights");
               return seriesWeights;            
            case IndexBuilderMethod.IndexCustomWeights:
               var userWeights = new UserWeightIndexCalculator(commonProperties);
               m_usageCounter.Increment("Framework.Analysis.IndexBuilder.IndexCustomWeights");
               return userWeights;
            case IndexBuilderMethod.IndexMarketCapWeights:            
               var marketCapWeights = new MarketCapWeightIndexCalculator(commonProperties);
               m_usageCounter.Increment("Framework.Analysis.IndexBuilder.IndexMarketCapWeights");
               return marketCapWeights;
            case IndexBuilderMethod.AggregateSeriesWeights:
               var seriesWeightAggregate = new SeriesWeightAggregateCalculator(commonProperties);
               m_usageCounter.Increment("Framework.Analysis.IndexBuilder.AggregateSeriesWeights");
               return seriesWeightAggregate;
            case IndexBuilderMethod.AggregateCustomWeights:
               var userWeightAggregate = new UserWeightAggregateCalculator(commonProperties);
               m_usageCounter.Increment("Framework.Analysis.IndexBuilder.AggregateCustomWeights");
               return userWeightAggregate;
            case IndexBuilderMethod.IndexCustomUnits:
               var customUnits = new UserUnitIndexCalculator(commonProperties);
               m_usageCounter.Increment("Framework.Analysis.IndexBuilder.IndexCustomUnits");
               return customUnits;
            default:
               // Methods without a calculator here still produce an output, but it carries this
               // error message instead of failing.
               return new ErrorIndexCalculator("The index calculation method is not implemented in this version");
         }
      }

      private static MetaAttributeCollection CreateChannelMetaAttributes(string seriesDescription, string analysisDescription, 
         MetaAttributeCollection parentMetaAttributes)
      {
         // Null is returned only when there is nothing to carry: no description and no inherited
         // attributes.
         if (string.IsNullOrEmpty(seriesDescription) && parentMetaAttributes == null)
         {
            return null;
         }

         var channelAttributes = new MetaAttributeCollection(parentMetaAttributes, false) 
            {{"FullDescription", seriesDescription}};

         // Only add the analysis description if it has content
         if (!string.IsNullOrEmpty(analysisDescription))
         {
            channelAttributes.Add("AnalysesDescription", analysisDescription);
         }

         return channelAttributes.MakeReadOnly();
      }
   }
}
