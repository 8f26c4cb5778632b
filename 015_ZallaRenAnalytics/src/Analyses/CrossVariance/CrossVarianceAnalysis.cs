/*
 * Builds a square matrix of pairwise covariances, correlations or regression slopes between the
 * time series included in the input. DoAnnounce prepares the result. If no input series changed,
 * it keeps the old result and clears the recalculation flag. Otherwise it clears the result and
 * stores the settings, with that flag set, and the per-channel settings. DoCalculate reads those
 * stored settings, picks the included series and fixes the estimation window. It fills the matrix
 * in nested parallel loops, then adds titles. Failures are reported as an empty 0×0 matrix whose
 * description is the error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossVariance;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.CrossVariance;

/// <summary>
///   Class that calculates cross variance matrix
/// </summary>
public partial class CrossVarianceAnalysis : IAnalysis {
  /// <summary>
  ///   The complete analysis information.
  /// </summary>
  public static CrossVarianceAnalysisInformation CrossVarianceAnalysisInformation { get; } = new();

  private readonly IConverter m_converter;

  private readonly ITitleGenerator m_titleGenerator;
  /// <summary>
  /// Shared by the outer row loop and each inner column loop; the cap applies to each loop
  /// separately.
  /// </summary>
  private static readonly ParallelOptions ProcessorCountParallelism = new() { MaxDegreeOfParallelism = Environment.ProcessorCount };

  /// <summary>
  ///   Initializes a new instance.
  /// </summary>
  /// <param name="converter">Used to convert properties records between different versions.</param>
  /// <param name="counter">Usage counter.</param>
  /// <param name="titleGenerator">Used to generate titles for output.</param>
  public CrossVarianceAnalysis(IConverter converter, IUsageCounter counter, ITitleGenerator titleGenerator) {
    m_converter = converter;
    m_titleGenerator = titleGenerator;

    // Counted once for every instance constructed.
    counter.Increment("Framework.Analysis.CrossVariance");
  }

  /// <inheritdoc />
  public IAnalysisInformation AnalysisInformation => CrossVarianceAnalysisInformation;

  /// <inheritdoc />
  public bool NeedDataForAnnouncement => false;

  /// <inheritdoc />
  public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result) {
    // With unchanged input, the previous matrix stays in place and the flag is cleared so
    // DoCalculate can return early.
    if (!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result)) {
      // The with-expression copies the stored settings and keeps their Properties while turning
      // the flag off.
      result.InternalSettings = result.CastInternalSettings<CrossVarianceInternalSettings>() with { NeedsRecalculation = false };
      return TaskUtilities.CompletedTrue;
    }

    // Cleared first so no stale matrix or settings survive next to the new settings.
    result.ClearAll();

    var properties = analysisProperties.LoadRecord<CrossVarianceProperties>(m_converter);
    // The true flag forces DoCalculate to compute the matrix again.
    var settings = new CrossVarianceInternalSettings(properties, true);

    result.InternalSettings = settings;

    result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

    // The predicate accepts every list.
    AnalysisHelper.StoreListsAsInternalSettings<CrossVarianceChannelProperties>(m_converter, inputData, analysisProperties, result, _ => true);

    foreach (var channelCalculationResult in inputData.AllChannelCalculationResults) {
      AnalysisHelper.LoadChannelPropertiesAndStoreSettings<CrossVarianceChannelProperties>(m_converter, result, analysisProperties, channelCalculationResult);
    }

    return TaskUtilities.CompletedTrue;
  }

  /// <inheritdoc />
  public async Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result) {
    int estimationRangeStart;
    int estimationRangeEnd;

    if (coordinator.CancellationPending) {
      return false;
    }

    // Skips work only when no recalculation is requested and every channel already has either a
    // series or an error message.
    if (!result.CastInternalSettings<CrossVarianceInternalSettings>().NeedsRecalculation && !result.AllChannelCalculationResults.Any(x => x.Series == null && x.ErrorMessage == null)) {
      return true;
    }

    // Assumes DoAnnounce or an earlier run stored settings of this record type.
    var commonProperties = ((CrossVarianceInternalSettings)result.InternalSettings).Properties;

    // Fails on the first included channel that carries an error; excluded channels' errors are
    // ignored.
    var (inputList, getInputListErrorMessage) = GetUsedSeries(inputData, analysisProperties);

    if (!string.IsNullOrEmpty(getInputListErrorMessage)) {
      SetError(result, getInputListErrorMessage);
      return true;
    }

    var seriesList = inputList.Select(i => i.Series).ToList();
    var numberOfSeries = seriesList.Count;

    // A matrix needs at least two series, so a single included series gives an error result.
    if (numberOfSeries < 2) {
      SetError(result, "Too few series included");
      return true;
    }

    // The first series' calendar converts the range dates to indices for all series.
    var commonCalendar = seriesList[0].Calendar;

    var estimationRangeStartDate = commonProperties.Start;
    var estimationRangeEndDate = commonProperties.End;

    SeriesIntersection completeIntersection = null;

    // Intersection mode keeps only dates that have observations in every series within the date
    // range; the constructor signals failure with InvalidOperationException.
    if (commonProperties.IncludeOnlyCommonValues) {
      try {
        completeIntersection = new(seriesList.Select(x => x.Observations), commonCalendar, estimationRangeStartDate, estimationRangeEndDate);

        // Assigned only for definite assignment; the intersection path never reads these.
        estimationRangeStart = 0; //Not used with completeIntersection
        estimationRangeEnd = 0;   //Not used with completeIntersection
      }
      catch (InvalidOperationException e) {
        SetError(result, e.Message);
        return true;
      }
    } else {
      //Check where the estimation range begins and ends
      estimationRangeStart = estimationRangeStartDate.GetCalendarIndex(commonCalendar);
      // Adding one makes the end exclusive: start index 10 and end-date index 19 give the window
      // [10, 20), ten observations.
      estimationRangeEnd = estimationRangeEndDate.GetCalendarIndex(commonCalendar, true) + 1;
      // Equal bounds mean an empty window, so that case is rejected too.
      if (estimationRangeStart >= estimationRangeEnd) {
        SetError(result, "Estimation sample range end date is before start date");
        return true;
      }
    }

    var calculationMatrix = new Matrix(numberOfSeries, numberOfSeries);
    // Covariance and correlation matrices are symmetric; regression slopes are not, so every cell
    // is computed for them.
    var symmetric = commonProperties.Method != CrossVarianceMethod.RegressionSlope;
    // Written only by the unknown-method branch and read after both loops finish.
    string errorMessage = null;

    Parallel.For(
      0,
      numberOfSeries,
      ProcessorCountParallelism,
      (row, loopState) => {
        // Stop prevents further rows from starting; rows already running finish their own checks.
        if (coordinator.CancellationPending) {
          loopState.Stop();
          return;
        }

        var rowSeries = seriesList[row];

        IObservationValueResultVector rowObservations;
        if (completeIntersection != null) {
          // The intersection returns this series' observations aligned to the common dates,
          // starting at offset 0.
          rowObservations = completeIntersection.GetObservations(rowSeries.Observations, 0);
        } else {
          rowObservations = rowSeries.Observations;
        }

        // In symmetric mode only the lower triangle and diagonal are computed: with four series,
        // row 2 computes columns 0 to 2 and mirrors them.
        var numberOfCalculatedColumns = symmetric ? (row + 1) : numberOfSeries;

        Parallel.For(
          0,
          numberOfCalculatedColumns,
          ProcessorCountParallelism,
          (col, innerLoopState) => {
            if (coordinator.CancellationPending) {
              innerLoopState.Stop();
              return;
            }

            var colSeries = seriesList[col];
            IObservationValueResultVector colObservations;

            int startIndex;
            int count;

            if (completeIntersection != null) {
              colObservations = completeIntersection.GetObservations(colSeries.Observations, 0);

              startIndex = 0;
              count = rowObservations.Count; //The same number of observations in rowObservations and colObservations because of the instantiation of the SeriesIntersection class above.
            } else {
              colObservations = colSeries.Observations;
              // The overlap of the estimation window and both series' spans: with window [10, 20),
              // row at 5 with count 10 and column at 12 with count 20, start is 12.
              startIndex = Math.Max(estimationRangeStart, Math.Max(rowObservations.StartIndex, colObservations.StartIndex));
              // Continuing that example, the end is min(20, 15, 32) = 15, so count is 3.
              count = Math.Min(estimationRangeEnd, Math.Min(rowObservations.StartIndex + rowObservations.Count, colObservations.StartIndex + colObservations.Count)) - startIndex;
            }

            double valueToBeSet;

            // No overlapping observations, so the cell is NaN instead of calling a formula.
            if (count <= 0) {
              valueToBeSet = double.NaN;
            } else {
              switch (commonProperties.Method) {
                case CrossVarianceMethod.Covariance:
                  var covariance = FormulaFunctions.CoVariance(rowObservations, colObservations, startIndex, count);
                  valueToBeSet = covariance.Value;
                  break;

                case CrossVarianceMethod.Correlation:
                  // The diagonal is set to 1.0 directly, without computing a correlation.
                  if (row == col) {
                    valueToBeSet = 1.0;
                  } else {
                    var correlation = FormulaFunctions.Correlation(null, rowObservations, colObservations, startIndex, count);
                    valueToBeSet = correlation.Value;
                  }

                  break;

                case CrossVarianceMethod.RegressionSlope:
                  if (row == col) {
                    valueToBeSet = 1.0;
                  } else {
                    // The column series is passed first and the row series second; because the
                    // matrix is not mirrored here, swapping them changes which cell gets which
                    // slope.
                    var beta = FormulaFunctions.Beta(colObservations, rowObservations, startIndex, count);
                    valueToBeSet = beta.Value;
                  }

                  break;

                // An unknown method writes the error result right away and sets errorMessage, so
                // the partial matrix is never published.
                default:
                  innerLoopState.Stop();
                  SetError(result, "Unknown calculation method:" + commonProperties.Method);
                  errorMessage = "Unknown calculation method";
                  return;
              }
            }

            // Each cell is written by exactly one iteration: mirrored cells come from col ≤ row,
            // so no two iterations touch the same cell.
            calculationMatrix[row, col] = valueToBeSet;
            if (symmetric) {
              calculationMatrix[col, row] = valueToBeSet;
            }
          });
      });

    // After cancellation the matrix may be incomplete, so no result or titles are produced.
    if (coordinator.CancellationPending) {
      return false;
    }

    var titles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", seriesList.Select(a => a.MetaAttributes), null, default, coordinator.CancellationToken).ConfigureAwait(false);

    var rowColTitles = new List<string>(numberOfSeries);
    for (var i = 0; i < numberOfSeries; i++) {
      // UniqueTitles is read by the same index as seriesList, so row and column labels match the
      // matrix order.
      var rowColTitle = titles.UniqueTitles[i];

      if (seriesList[i].MetaAttributes.TryGetFirstValue("AnalysesDescription", out string analysesDesc)) {
        // A series description is appended in brackets, and the list description, when present,
        // follows in parentheses.
        rowColTitle = $"{rowColTitle} [{analysesDesc}]";
      }

      if (inputList[i].ListId != null) {
        rowColTitle = $"{rowColTitle} ({inputData.Lists.ListFromListId(inputList[i].ListId).Description})";
      }

      rowColTitles.Add(rowColTitle);
    }

    if (coordinator.CancellationPending) {
      return false;
    }

    // If the unknown-method error was set, the error result written inside the loop stays in
    // place.
    if (errorMessage == null) {
      // Rows and columns share one title list because both axes index the same series.
      result.MatrixResult = new MatrixResult(calculationMatrix, true, rowColTitles, rowColTitles, GetDescriptionForMethod(commonProperties.Method) + " matrix for " + titles.CommonTitle);
    }

    return true;
  }

  private static string GetDescriptionForMethod(CrossVarianceMethod method) {
    // None has a label, and any value outside the listed members throws.
    var description = method switch {
                        CrossVarianceMethod.None => "None",
                        CrossVarianceMethod.Covariance => "Covariance",
                        CrossVarianceMethod.Correlation => "Correlation",
                        CrossVarianceMethod.RegressionSlope => "Regression slope",
                        _ => throw new ArgumentOutOfRangeException(nameof(method), method, "Unknown method"),
                      };

    return description;
  }

  /// <summary>
  /// Walks the time series channels in inputData's sort order and loads each channel's properties
  /// through the converter. It keeps the flagged channels in that order, which fixes the matrix
  /// index of each series. It returns a null list with the error text as soon as an included
  /// channel reports an error.
  /// </summary>
  private (List<ChannelCalculationResult> InputList, string ErrorMessage) GetUsedSeries(CalculationResult inputData, AnalysisProperties analysisProperties) {
    var inputList = new List<ChannelCalculationResult>();
    foreach (var inputChannelCalculationResult in inputData.Sort(inputData.TimeSeries.ChannelCalculationResults)) {
      // Channels without stored properties get a new entry instead of being skipped.
      var channelProperties = analysisProperties.GetOrCreateChannelProperties(inputChannelCalculationResult.Id);
      var ccp = new CrossVarianceChannelProperties();
      channelProperties.LoadRecord(ccp, m_converter);

      if (ccp.IsIncluded) {
        if (!string.IsNullOrEmpty(inputChannelCalculationResult.ErrorMessage)) {
          return (null, inputChannelCalculationResult.ErrorMessage);
        }

        inputList.Add(inputChannelCalculationResult);
      }
    }

    return (inputList, null);
  }

  private static void SetError(CalculationResult result, string errorMessage) {
    // The empty matrix and empty title lists mark the result as failed, and the message becomes
    // its description.
    result.MatrixResult = new MatrixResult(new(0, 0), true, [], [], errorMessage);
  }
}
