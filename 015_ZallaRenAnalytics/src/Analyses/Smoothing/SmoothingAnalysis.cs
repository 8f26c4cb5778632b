using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries;
using ZallaRen.AnalyticsProperties;
using ObservationValue = ZallaRen.Common.Entities.ObservationValue;
using TaskExtensions = ZallaRen.Common.Extensions.TaskExtensions;

namespace ZallaRen.Analytics.Analyses.Smoothing;

/// <summary>
/// Calculates smoothing analysis.
/// </summary>
public sealed class SmoothingAnalysis : IAnalysis
{
    /// <summary>
    /// Set on both band outputs whenever the smoothed series cannot be turned into bands.
    /// </summary>
    private const string NoStdDev = "Std. dev. could not be calculated.";

    private readonly Common.IConverter m_converter;

    private readonly AnalyticsProperties.IRecordFactory m_recordFactory;

    /// <summary>
    /// Filled by DoAnnounce and drained by DoCalculate on the same instance, so DoAnnounce must run
    /// first.
    /// </summary>
    private readonly List<SmoothingCalculationTask> m_calculationTasks = new();

    /// <summary>
    /// Smoothing analysis
    /// </summary>
    /// <param name="converter">Conversion service.</param>
    /// <param name="usageCounter">Usage counter.</param>
    /// <param name="recordFactory">Record factory.</param>
    public SmoothingAnalysis(Common.IConverter converter, UsageStatistics.IUsageCounter usageCounter, AnalyticsProperties.IRecordFactory recordFactory)
    {
        // Remember conversion service
        this.m_converter = converter;

        // Count usage
        usageCounter.Increment("Framework.Analysis.Smoothing");
        this.m_recordFactory = recordFactory;
    }

    /// <summary>
    /// <see cref="AnalysisInformation"/>.
    /// </summary>
    public AnalyticsProperties.IAnalysisInformation AnalysisInformation => SmoothingAnalysisInformation;

    /// <summary>
    /// <see cref="AnalysisInformation"/>.
    /// </summary>
    public static SmoothingAnalysisInformation SmoothingAnalysisInformation { get; } = new();

    /// <summary>
    /// <see cref="NeedDataForAnnouncement"/>
    /// </summary>
    public bool NeedDataForAnnouncement => false;

    /// <summary>
    /// <see cref="DoAnnounce"/>
    /// </summary>
    /// <param name="coordinator">The coordinator.</param>
    /// <param name="taskId">Task identifier; pass as-is to job runner (service) calls.</param>
    /// <param name="analysisProperties">Properties for the analysis and the ID of the source calculation results.</param>
    /// <param name="inputData">Source calculation result.</param>
    /// <param name="result">Target for calculations.</param>
    /// <returns>True if the calculation completed; false, if cancelled.</returns>
    public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
    {
        // Validate
        if (!AnalysisHelper.HasSomethingChanged(analysisProperties, inputData, result))
        {
            // Queues no tasks. A following DoCalculate only does work if tasks from an earlier
            // announce are still queued.
            return TaskExtensions.CompletedTrue;
        }

        // Clear all result data; since no data, we are back at start
        result.ClearAll();
        // ClearAll must come before InitiateForNewData, or the fresh initialisation would be
        // wiped.
        result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

        // Create properties with variables applied
        var properties = new SmoothingProperties();
        // Must run before LoadRecord so that the record is loaded from the variable-substituted
        // properties.
        analysisProperties.ApplyVariables(typeof(SmoothingProperties), inputData.VariableLookup, this.m_converter);

        // Load analysis properties properties
        analysisProperties.LoadRecord(properties, this.m_converter, this.m_recordFactory);

        var sourceMethodDefinitions = properties.Methods.Definitions;
        var sourceLists = inputData.Lists.ListChannelCalculationResults;

        // Store result's internal settings
        result.InternalSettings = new SmoothingInternalSettings(properties);

        // Store all lists as internal settings
        AnalysisHelper.StoreListsAsInternalSettings<SmoothingChannelProperties>(this.m_converter, inputData, analysisProperties, result, _ => true);

        // Helper for cloning definitions
        SmoothingMethodDefinition Clone(SmoothingMethodDefinition source, string k)
        {
            // Builds the per-channel copy of a list method. The copy's ChannelId is the list
            // method's ChannelId with the member channel id appended, for example "L1" and "C7"
            // give "L1C7". The candidate search further down matches on the same concatenation, so
            // both must change together.
            var cloneMethod = new SmoothingMethodDefinition(k);
            ManuscriptUtilities.ApplyProperties2(source, cloneMethod, AnalyticsProperties.ManuscriptPropertiesBase.DefaultRecordFactory, null);
            cloneMethod.AnalysisChannelId = k;
            cloneMethod.ListId = source.ListId;
            cloneMethod.ChannelId = source.ChannelId + k;
            cloneMethod.IsList = false;
            cloneMethod.SetupListChannelStdDevIds(source);
            return cloneMethod;
        }


        // Make sure that there is one method for each list    
        foreach (var list in sourceLists)
        {
            if (!sourceMethodDefinitions.Any(a => a.AnalysisChannelId == list.Id))
            {
                sourceMethodDefinitions.Add(new SmoothingMethodDefinition(list.Id) { IsList = true, ListId = list.Id, Tag = list.Id });
            }
        }

        // Create list of channels
        var resultChannels = new List<ChannelCalculationResult>();

        // Make sure that the source properties file has one method for each channel in the source calculation results (including for channels that are in lists)
        foreach (var channel in inputData.AllChannelCalculationResults)
        {
            if (coordinator.CancellationPending)
            {
                return TaskExtensions.CompletedFalse;
            }

            var channelProperties = AnalysisHelper.LoadChannelPropertiesAndStoreSettings<SmoothingChannelProperties>(this.m_converter, result, analysisProperties, channel);

            // Channels that carry a ListId get their definitions as clones of the list method
            // further down, not here.
            if (channelProperties.ListId == null)
                // If channel is NOT is list, check if it is added before 
                // List might be false, even when channel is in a list (channels might have not been announced yet )
            {
                if (!sourceMethodDefinitions.Any(a => a.AnalysisChannelId == channel.Id)) // If channel is not in analysisprpoerties
                {
                    // Add channel to analysis properties
                    sourceMethodDefinitions.Add(new SmoothingMethodDefinition(channel.Id).AdjustForOdinal(channel.IsOrdinal));
                }
            }

            resultChannels.Add(channel);
        }


        // Remove all formulas that correspond to channels that have since been deleted; ordinal or non ordinal
        foreach (var method in sourceMethodDefinitions.ToList())
        {
            // A definition is kept if its id is either a current channel or a current list.
            if (!resultChannels.Any(a => a.Id == method.AnalysisChannelId) &&
                inputData.Lists.ListFromListId(method.AnalysisChannelId) == null)
            {
                sourceMethodDefinitions.Remove(method);
            }
        }


        // Fix list mapping and add new (if new)
        foreach (var method in sourceMethodDefinitions.ToList())
        {
            var list = inputData.Lists.ListFromListId(method.AnalysisChannelId);
            if (list == null)
                // This channel is NOT a list channel
            {
                // It used to be, or it is new an not list channel at all...
                method.ListId = sourceLists.FirstOrDefault(l => l.ChannelIds.Contains(method.AnalysisChannelId))?.Id; // null if not there
            }
            else
                // The channel IS a list channel
            {
                // Make sure it is set
                method.IsList = true;
                method.ListId = list.Id;


                // Tag all list methods 
                method.Tag ??= method.ChannelId;

                // Find all methods with same tag as clones (synchronized methods)
                var clonedMethods = sourceMethodDefinitions.Where(m => m.Tag == method.Tag && m.IsList == false)
                    .ToList();

                // For every channel add, setup preferences
                foreach (var channelId in list.ChannelIds)
                {
                    var clone = clonedMethods.FirstOrDefault(m => m.AnalysisChannelId == channelId);
                    if (clone != null) // does the channel already have a clone with tag 
                    {
                        clone.SetupListChannelStdDevIds(method);
                    }
                    else
                        // if not find it and (re)add it
                    {
                        // Find existing non-tagged method first
                        var candidate = sourceMethodDefinitions.FirstOrDefault(m => m.Tag == null && m.ChannelId == method.ChannelId + channelId);
                        if (candidate != null)
                            // Set Tag and modify if candidate
                        {
                            candidate.Tag = method.Tag;
                            candidate.SetupListChannelStdDevIds(method);
                        }
                        else
                        {
                            sourceMethodDefinitions.Add(Clone(method,
                                channelId)); // add if not exist 
                        }
                    }
                }


                // Remove clones not in list with same tag 
                var nonListMethods = sourceMethodDefinitions.Where(m => m.Tag == method.Tag && m.IsList == false)
                    .ToList();

                // Cache list order
                var listOrder = list.ChannelIds;

                // For every channels in order
                var nonListMethodsInOrder = nonListMethods
                    .OrderBy(m => listOrder.IndexOf(m.AnalysisChannelId)).ToList();

                // Set for all IsCustomMethod
                nonListMethodsInOrder.ForEach(m => m.IsCustomMethod = m.IsCustom && m.Method != method.Method);


                // Store ChannelList
                var finalChannelIds = nonListMethodsInOrder.Select(m => m.ChannelId).ToList();
                // The list result is stored under the tag. For lists added above, the tag equals
                // list.Id.
                result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(method.Tag,
                    list.Description,
                    list.IsOrdinal,
                    finalChannelIds,
                    list.ListMeta));


                // Create StdDev metadata
                var stdDevMethods =
                    nonListMethodsInOrder.Where(m =>
                        m.CalculateStdDev && m.Method != SmoothingMethod.None).ToList();
                if (stdDevMethods.Count > 0)
                {
                    // Pairs metadata items with channel ids by position, so both must be in the
                    // same order. Zip stops at the shorter sequence. Only metadata for channels
                    // that produce bands is kept.
                    var stdDevMeta = list.ListMeta.Items
                        .Zip(list.ChannelIds, (meta, id) => (meta, id))
                        .Where(v => stdDevMethods.Any(m => m.AnalysisChannelId == v.id))
                        .Select(v => v.meta)
                        .ToList();


                    // Store ChannelList
                    var lowerIds = stdDevMethods.Select(m => m.LowerStdDevChannelId).ToList();
                    // The band lists are keyed by the list method's lower and upper std. dev.
                    // channel ids, which is why clones copy those ids from it.
                    result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(
                        method.LowerStdDevChannelId,
                        list.Description,
                        list.IsOrdinal,
                        lowerIds,
                        // Clone ListMeta to trick caching (not to overwrite or clear the cell of the original list)
                        new ListMetadata(list.ListMeta, stdDevMeta, null)
                    ));

                    var upperIds = stdDevMethods.Select(m => m.UpperStdDevChannelId).ToList();
                    result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(
                        method.UpperStdDevChannelId,
                        list.Description,
                        list.IsOrdinal,
                        upperIds,
                        // Clone ListMeta to trick caching (not to overwrite or clear the cell of the original list)
                        new ListMetadata(list.ListMeta, stdDevMeta, null)
                    ));
                }
            }
        }


        // Setup calculation tasks
        foreach (var method in sourceMethodDefinitions.Where(m => !m.IsList))
        {
            // Get source calculation result for the channel
            var sourceChannel = resultChannels.FirstOrDefault(a => a.Id == method.AnalysisChannelId);
            // Null for channels outside any list. Their Tag is null, and every list method has a
            // non-null tag by this point.
            var listMethod = sourceMethodDefinitions.FirstOrDefault(m => m.IsList && m.Tag == method.Tag);

            // Prepare calculation task
            var task = new SmoothingCalculationTask();

            // Initialize task; ordinal or time series result varies

            // Initialize
            foreach (var channelCalculationResult in task.Initialize(method, sourceChannel, listMethod))
            {
                // Store result -- on the correct property 
                if (channelCalculationResult.IsOrdinal)
                {
                    result.OrdinalSeries.StoreChannelCalculationResult(channelCalculationResult);
                }
                else
                {
                    result.TimeSeries.StoreChannelCalculationResult(channelCalculationResult);
                }
            }


            // Remember task
            this.m_calculationTasks.Add(task);
        }

        return TaskExtensions.CompletedTrue;
    }

    /// <summary>
    /// <see cref="DoCalculate"/>
    /// </summary>
    /// <param name="coordinator">Calculation coordinator.</param>
    /// <param name="taskId">Task identifier; pass as-is to job runner (service) calls. Can not be null or empty string.</param>
    /// <param name="analysisProperties">Properties for the analysis and the ID of the source calculation results.</param>
    /// <param name="inputData">Source calculation result; in the coordinator this is the local calculation result.</param>
    /// <param name="result">Target for calculations; in the coordinator this is the remote calculation result. Not as as source in the case of incremental calculations</param>
    /// <returns>True if the calculation completed; false, if cancelled.</returns>
    public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
    {
        // Check for nothing to do
        if (this.m_calculationTasks == null ||
            this.m_calculationTasks.Count == 0)
        {
            return TaskExtensions.CompletedTrue;
        }

        try
        {
            // IsCompleted is false whenever any iteration called Stop(). That makes the method
            // return false, which callers read as cancelled.
            var parallelLoopResult = Parallel.ForEach(this.m_calculationTasks, ProcessorCountParallelism, (task, loopState) =>
            {
                // Stop() stops only iterations that have not begun yet. Iterations already running
                // check this flag so they skip their work as soon as another iteration has stopped
                // the loop.
                if (loopState.IsStopped)
                    return;

                // Check for user cancel
                if (coordinator.CancellationPending)
                {
                    loopState.Stop();
                    return;
                }


                // Calculate and store result
                if (!CalculateTask(task, coordinator.CancellationToken))
                {
                    // Stop!
                    loopState.Stop();
                }
            });


            // Return
            return Task.FromResult(parallelLoopResult.IsCompleted);
        }
        finally
        {
            // Clearing in finally means each task runs at most once, even after a cancel or an
            // exception. A later DoCalculate without a new DoAnnounce finds no tasks and returns
            // true.
            this.m_calculationTasks.Clear();
        }
    }

    /// <summary>
    /// At most one task runs per processor.
    /// </summary>
    private static readonly ParallelOptions ProcessorCountParallelism = new() { MaxDegreeOfParallelism = System.Environment.ProcessorCount };

    // Calculate individual task
    private static bool CalculateTask(SmoothingCalculationTask calculationTask, CancellationToken cancellationToken)
    {
        // Handle error from source calculations
        calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

        // Handle case where we are just producing empty series 
        if (calculationTask.ChannelProperties.Method == SmoothingMethod.None)
        {
            // Passes the input series through unchanged and computes no bands.
            calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
            return true;
        }


        // Get the series
        var sourceSeries = calculationTask.InputCalculationResult.Series;
        // Leaves the output series unset. Only the copied source error describes the channel.
        if (sourceSeries == null)
        {
            // No series, so just return
            if (calculationTask.ChannelProperties.CalculateStdDev)
            {
                calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = NoStdDev;
                calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = NoStdDev;
            }

            return true;
        }

        // Verify properties
        var errorMessage = ValidateAnalysisProperties(calculationTask);
        if (errorMessage != null)
        {
            // Report error
            calculationTask.OutputCalculationResult.ErrorMessage = errorMessage;
            if (calculationTask.ChannelProperties.CalculateStdDev)
            {
                calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = NoStdDev;
                calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = NoStdDev;
            }

            return true;
        }

        // Load input properties
        var isOrdinal = calculationTask.InputCalculationResult.IsOrdinal;

        var channelProperties = calculationTask.ChannelProperties;

        // For Ordinals even when the units are set in the .norm files they are not acceptable because of missing calendar .It has been decided to modify the corresponding values into unit = 0 if it is an ordinal time series
        var shortPeriodUnitIsStandardLength =
            isOrdinal ? StandardLengthUnit.Observation : channelProperties.ShortPeriodUnit;
        var longPeriodUnitIsStandardLength =
            isOrdinal ? StandardLengthUnit.Observation : channelProperties.LongPeriodUnit;

        // Length converted to a number of observations using the series calendar and Unit. The HP
        // filters do not use it.
        int length = GetLength(calculationTask);

        //fail math for filter calc may throw 
        ObservationValueCollection newSeries;
        // Only ArgumentException and its subclasses become a per-channel error message here. Any
        // other exception, such as the default case below or a failed calendar cast, leaves the
        // parallel loop, and Parallel.ForEach rethrows it wrapped in an AggregateException.
        try
        {
            switch (calculationTask.ChannelProperties.Method)
            {
                case SmoothingMethod.MovingAverage:
                    newSeries = VectorCalculations.CalculateMovingAverage(sourceSeries.Observations, length);
                    break;

                case SmoothingMethod.CenteredMovingAverage:
                    newSeries = VectorCalculations.CalculateCenteredMovingAverage(sourceSeries.Observations, length);
                    break;

                case SmoothingMethod.Exponential:
                    // https://en.wikipedia.org/wiki/Moving_average

                    // Calc factor
                    var alpha = 2.0 / (length + 1);

                    // Calc moving avg
                    newSeries = VectorCalculations.CalculateExponentialWeightMovingAverage(sourceSeries.Observations, alpha);
                    break;


                case SmoothingMethod.HodrickPrescottFilter:

                {
                    ObservationValue lambda;

                    if (calculationTask.ChannelProperties.FactorType ==
                        HPFilterFactorType.FrequencyAdjusted && !isOrdinal)
                    {
                        // Standard Business Cycle for 6:32 quarter frequency = 1600* (length of frequency per quarter) ^ factor                        
                        double seriesCalendarFrequency = CalculateObservationsPerQuarter(((GenesisCalendar)sourceSeries.Calendar).Frequency);
                        lambda = new ObservationValue(1600 * Math.Pow(seriesCalendarFrequency, calculationTask.ChannelProperties.Factor));
                    }
                    else
                    {
                        lambda = new ObservationValue(calculationTask.ChannelProperties.Lambda);
                    }

                    // Calc Hold-Term Filter 

                    newSeries = VectorCalculations.CalculateHodrickPrescottFilter(sourceSeries.Observations, lambda,
                        sourceSeries.Observations.StartIndex, sourceSeries.Observations.Count);
                }
                break;

                case SmoothingMethod.OneSidedHodrickPrescottFilter:
                    // Calc factors
                {
                    ObservationValue lambda;
                    if (calculationTask.ChannelProperties.FactorType ==
                        HPFilterFactorType.FrequencyAdjusted && !isOrdinal)
                    {
                        // Standard Business Cycle for 6:32 quarter frequency = 1600* (length of frequency per quarter) ^ factor
                        var seriesCalendarFrequency =
                            CalculateObservationsPerQuarter(((GenesisCalendar)sourceSeries.Calendar)
                                .Frequency);
                        lambda = new ObservationValue(
                            1600 * Math.Pow(seriesCalendarFrequency,
                                calculationTask.ChannelProperties
                                    .Factor));
                    }
                    else
                    {
                        lambda = new ObservationValue(calculationTask.ChannelProperties.Lambda);
                    }

                    newSeries =
                        VectorCalculations.CalculateOneSidedHodrickPrescottFilter(sourceSeries.Observations,
                            lambda, sourceSeries.Observations.StartIndex, sourceSeries.Observations.Count);
                }
                break;


                case SmoothingMethod.BaxterKingFilter:
                {
                    var shortT = ObservationLengthEvaluator.GetObservationLength(sourceSeries.Calendar,
                        channelProperties.ShortPeriod, shortPeriodUnitIsStandardLength);
                    var longT = ObservationLengthEvaluator.GetObservationLength(sourceSeries.Calendar,
                        channelProperties.LongPeriod, longPeriodUnitIsStandardLength);
                    // The filter window is the same converted length used by the moving averages.
                    var k = length;

                    newSeries = VectorCalculations.CalculateBaxterKingFilter(sourceSeries.Observations, shortT, longT,
                        k,
                        sourceSeries.Observations.StartIndex, sourceSeries.Observations.Count,
                        cancellationToken);
                }
                break;

                case SmoothingMethod.ChristianoFitzgeralStationary:
                {
                    var shortT = ObservationLengthEvaluator.GetObservationLength(sourceSeries.Calendar,
                        channelProperties.ShortPeriod,
                        shortPeriodUnitIsStandardLength);
                    var longT = ObservationLengthEvaluator.GetObservationLength(sourceSeries.Calendar,
                        channelProperties.LongPeriod,
                        longPeriodUnitIsStandardLength);

                    newSeries = VectorCalculations.CalculateStationaryChristianoFitzgerald(sourceSeries.Observations,
                        shortT, longT,
                        sourceSeries.Observations.StartIndex, sourceSeries.Observations.Count, cancellationToken);
                }
                break;

                case SmoothingMethod.ChristianoFitzgeraldRandomWalk:
                {
                    var shortT = ObservationLengthEvaluator.GetObservationLength(sourceSeries.Calendar,
                        channelProperties.ShortPeriod,
                        shortPeriodUnitIsStandardLength);
                    var longT = ObservationLengthEvaluator.GetObservationLength(sourceSeries.Calendar,
                        channelProperties.LongPeriod, longPeriodUnitIsStandardLength);

                    newSeries = VectorCalculations.CalculateRandomWalkChristianoFitzgerald(sourceSeries.Observations,
                        shortT, longT,
                        sourceSeries.Observations.StartIndex, sourceSeries.Observations.Count, cancellationToken);
                }
                break;


                default:
                    throw new System.InvalidOperationException("Unknown calculation method for smoothing: " +
                                                               calculationTask.ChannelProperties.Method);
            }
        }
        catch (System.ArgumentException ex)
        {
            //fail math for filter calc
            calculationTask.OutputCalculationResult.ErrorMessage = ex.Message;

            if (calculationTask.ChannelProperties.CalculateStdDev)
            {
                calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = NoStdDev;
                calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = NoStdDev;
            }

            return true;
        }

        // An empty collection keeps the source start index so the result stays aligned with the
        // input.
        if (newSeries == null) // should never happen, but keep these two lines as a safeguard.
        {
            newSeries = new ObservationValueCollection(System.Array.Empty<ObservationValue>(), sourceSeries.Observations.StartIndex);
        }

        // Create result series
        calculationTask.OutputCalculationResult.Series = new Series(
            sourceSeries.Name,
            sourceSeries.PrimaryName,
            newSeries,
            sourceSeries.Calendar,
            calculationTask.OutputCalculationResult.MetaAttributes,
            sourceSeries.Labels);


        // Create stddev 
        if (calculationTask.ChannelProperties.CalculateStdDev)
        {
            // The bound is an open interval, so 0 and 100 are rejected and every value in between
            // is accepted.
            if (calculationTask.ChannelProperties.ConfidenceInterval <= 0 ||
                calculationTask.ChannelProperties.ConfidenceInterval >= 100)
            {
                errorMessage = "Confidence interval is a percentage value and must be greater than 0, smaller than 100";
                calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = errorMessage;
                calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = errorMessage;
                return true;
            }


            var a = VectorCalculations.StandardNormInvPercentile(calculationTask.ChannelProperties.ConfidenceInterval);
            // The residuals are observed minus smoothed, taken observation by observation.
            var diffs = VectorCalculations.Subtract(sourceSeries.Observations,
                calculationTask.OutputCalculationResult.Series.Observations);
            var (sum, count) = VectorCalculations.SumAndCountValid(
                VectorCalculations.Multiply(diffs, diffs)
            );

            // Handle too few observations or missing
            if (count <= 1 ||
                sum.IsMissing)
            {
                // Multiple observations or missing value still leaves result unknown
                calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = NoStdDev;
                calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = NoStdDev;
                return true;
            }


            // Calculate stddev value 
            var stdDevValue = new ObservationValue(a * Math.Sqrt(sum.Value / (count - 1)));

            // Adjust smoothed series up and down
            newSeries = VectorCalculations.Add(calculationTask.OutputCalculationResult.Series.Observations,
                new ObservationValue(-stdDevValue.Value, stdDevValue.Properties));
            calculationTask.OutputLowerStdDevCalculationResult.Series = new Series(
                sourceSeries.Name + "stdlow",
                null,
                newSeries,
                sourceSeries.Calendar,
                // Clone the meta attribute - to trick caching (not to overwrite or clear the cell of the original list)
                calculationTask.OutputLowerStdDevCalculationResult.MetaAttributes,
                sourceSeries.Labels);

            newSeries = VectorCalculations.Add(calculationTask.OutputCalculationResult.Series.Observations,
                stdDevValue);
            calculationTask.OutputUpperStdDevCalculationResult.Series = new Series(
                sourceSeries.Name + "stdhigh",
                null,
                newSeries,
                sourceSeries.Calendar,
                // Clone the meta attribute - to trick caching (not to overwrite or clear the cell of the original list)
                calculationTask.OutputUpperStdDevCalculationResult.MetaAttributes,
                sourceSeries.Labels);
        }

        return true;
    }

    /// <summary>
    /// Ordinal series and series without data use the entered Length unchanged. Time series convert
    /// it through the calendar and Unit.
    /// </summary>
    private static int GetLength(SmoothingCalculationTask calculationTask)
    {
        SmoothingChannelProperties channelProperties = calculationTask.ChannelProperties;

        if (calculationTask.InputCalculationResult.IsOrdinal)
        {
            return channelProperties.Length;
        }

        var series = calculationTask.InputCalculationResult.Series;

        if (series == null)
        {
            return channelProperties.Length;
        }

        return ObservationLengthEvaluator.GetObservationLength(series.Calendar, channelProperties.Length,
            channelProperties.Unit);
    }

    /// <summary>
    /// Gives the base raised to Factor in the HP lambda, lambda = 1600 × value^Factor, value being the
    /// observations per quarter. For example, Monthly with Factor 2 gives 1600 × 9 = 14400, and Daily with Factor 2 gives 1600 × 8326.5625
    /// = 13322500. An unlisted frequency throws ArgumentOutOfRangeException, which is an
    /// ArgumentException, so the caller's catch reports it as a channel error rather than stopping
    /// the run.
    /// </summary>
    private static double CalculateObservationsPerQuarter(SeriesCalendarFrequency seriesCalendarFrequency)
    {
        return seriesCalendarFrequency switch
        {
            SeriesCalendarFrequency.None => 1,
            SeriesCalendarFrequency.Quarterly => 1,
            SeriesCalendarFrequency.SemiAnnual => 0.5,
            SeriesCalendarFrequency.QuadMonthly => 0.75, // frequency is fractional
            SeriesCalendarFrequency.Annual => 0.25,
            SeriesCalendarFrequency.BiMonthly => 1.5,
            SeriesCalendarFrequency.Monthly => 3,
            SeriesCalendarFrequency.Weekly => 13,
            SeriesCalendarFrequency.Daily => 91.25,
            _ => throw new ArgumentOutOfRangeException(nameof(seriesCalendarFrequency))
        };
    }

    /// <summary>
    /// Returns null when the properties are usable, otherwise the message that becomes the
    /// channel's error.
    /// </summary>
    private static string ValidateAnalysisProperties(SmoothingCalculationTask task)
    {
        // HP filters use Lambda or Factor rather than Length and Unit, so only Factor is checked
        // for them.
        if (task.ChannelProperties.Method == SmoothingMethod.HodrickPrescottFilter ||
            task.ChannelProperties.Method == SmoothingMethod.OneSidedHodrickPrescottFilter)
        {
            // lamda calculation does not request calendar details, so nothing to validate 
            if (task.ChannelProperties.Factor < 1)
            {
                return "HP-filter factor must be 1 or higher";
            }
        }
        else
        {
            if (task.InputCalculationResult.Series == null)
            {
                return "Input series is missing";
            }

            if (!IsUnitAndFrequencyValid(task.ChannelProperties.Unit,
                    ((GenesisCalendar)task.InputCalculationResult.Series.Calendar).Frequency))
            {
                return "Invalid length unit chosen for the frequency";
            }

            // Checked after conversion, so a unit that converts to zero observations is also
            // rejected.
            if (GetLength(task) < 1)
            {
                return "Length must be 1 or higher";
            }
        }


        return null;
    }

    /// <summary>
    /// The comparisons depend on the declared order of StandardLengthUnit values. Frequencies not
    /// listed accept any unit.
    /// </summary>
    private static bool IsUnitAndFrequencyValid(StandardLengthUnit unit, SeriesCalendarFrequency frequency)
    {
        switch (frequency)
        {
            case SeriesCalendarFrequency.None: // a Time Calendar
                return true;

            case SeriesCalendarFrequency.Quarterly:
            case SeriesCalendarFrequency.SemiAnnual:
            case SeriesCalendarFrequency.QuadMonthly:
                return unit <= StandardLengthUnit.Quarter;

            case SeriesCalendarFrequency.Annual:
            case SeriesCalendarFrequency.BiMonthly:
                return unit <= StandardLengthUnit.Year;

            case SeriesCalendarFrequency.Weekly:
                return unit <= StandardLengthUnit.Week;

            default:
                return true;
        }
    }
}
