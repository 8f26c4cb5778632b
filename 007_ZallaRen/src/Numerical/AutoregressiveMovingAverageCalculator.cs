/*
 * Fits ARIMA-family models to one observation series and searches model orders for the lowest
 * AICc. The constructor keeps only non-missing values as the endogenous vector and records where
 * values are missing. ComputeModel picks an estimator by distribution family, the search methods
 * lazily yield fitted models over ranges of lags, and TestModels passes them through an
 * ARIMAModelContainer. Forecast maps a Gaussian estimator's output back onto the series and puts
 * NaN where values were missing.
 */
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.Numerical.Estimators;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZallaRen.Numerical;

public class AutoregressiveMovingAverageCalculator
{
    private readonly Dictionary<int, bool> m_missingValues;
    private readonly SeriesCalendar m_calendar;

    /// <summary>
    /// The intersection vector assigned first is replaced at the end of the constructor;
    /// SeriesIntersection is still kept for the StartIndex that Forecast uses.
    /// </summary>
    public AutoregressiveMovingAverageCalculator(ObservationValueCollection observationValueCollection, SeriesCalendar calendar, PointInTime rangeStart, PointInTime rangeStop)
    {
        SeriesIntersection = new SeriesIntersection([observationValueCollection], calendar, rangeStart, rangeStop);
        OriginalEndogenousVariables = SeriesIntersection.GetVector(observationValueCollection);
        m_calendar = calendar;

        m_missingValues = new();

        List<double> newArrange = new();
        // Keys in m_missingValues are collection indices, not positions in the compacted vector:
        // values 4, missing, 6 from index 0 give the vector [4, 6] and the key 1.
        for (int i = observationValueCollection.StartIndex; i < observationValueCollection.Count; i++)
        {
            ObservationValue value = observationValueCollection[i];

           
            if (value.IsMissing)
            {
                m_missingValues.Add(i, true);
            }
            else
            {
                newArrange.Add(value.Value);
            }
        }

        OriginalEndogenousVariables = new Vector(newArrange);
    }


    public SeriesIntersection SeriesIntersection { get; }
    public ARIMAEstimator Model { get; private set; }
    public Vector OriginalEndogenousVariables { get; }


    /// <summary>
    /// Fits one non-seasonal model and also computes its in-sample estimate and residuals.
    /// YuleWalker is not given movingAverageLags, and any family other than YuleWalker or Laplacian
    /// uses the Gaussian estimator.
    /// </summary>
    public ARIMAModel ComputeModel(int autoregressiveLags, int difference, int movingAverageLags, bool constant, DistributionFamily distribution)
    {
        ARIMAEstimator arima;
        switch (distribution)
        {
            case DistributionFamily.YuleWalker:
                YuleWalker estimator = new(OriginalEndogenousVariables, autoregressiveLags, difference, constant);
                estimator.Fit();
                arima = estimator;
                break;
            case DistributionFamily.Laplacian:
                ARIMALaplacianEstimator laplaicanEstimator = new(OriginalEndogenousVariables, autoregressiveLags, difference, movingAverageLags, constant);
                laplaicanEstimator.Fit();
                arima = laplaicanEstimator;
                break;
            default:
                ARIMAGaussianEstimator gaussEstimator = new(OriginalEndogenousVariables, autoregressiveLags, difference, movingAverageLags, constant);
                gaussEstimator.Fit();
                arima = gaussEstimator;
                break;
        }

        // Both steps use the fitted coefficients, so they must follow Fit, and residuals need the
        // estimate to exist first.
        arima.ComputeEstimate();
        arima.ComputeResiduals();

        return new(arima);
    }


    /// <summary>
    /// Uses SARIMAEstimator for every family except Laplacian, which gets a plain
    /// ARIMALaplacianEstimator and drops all seasonal arguments. Unlike the other overload, it does
    /// not compute an estimate or residuals.
    /// </summary>
    public ARIMAModel ComputeModel(int autoregressiveLags, int difference, int movingAverageLags,
        int seasonalAutoregressiveLags, int seasonalDifference, int seasonalMovingAverageLags, int periodicity, bool constant, DistributionFamily distribution = DistributionFamily.Gaussian)
    {
        ARIMAEstimator arima;
        if (distribution != DistributionFamily.Laplacian)
            arima = new SARIMAEstimator(OriginalEndogenousVariables, autoregressiveLags, difference, movingAverageLags, seasonalAutoregressiveLags, seasonalDifference, seasonalMovingAverageLags, periodicity, constant);
        else
            arima = new ARIMALaplacianEstimator(OriginalEndogenousVariables, autoregressiveLags, difference, movingAverageLags, constant);

        arima.Fit();

        return new(arima);
    }


    /// <summary>
    /// As an iterator, it fits nothing and checks no argument until it is enumerated. It yields
    /// maxAutoregressiveLags × maxMovingAvergeLags × (maxDifference + 1) models, each with a
    /// constant; limits 2, 2 and 1 give 8 models.
    /// </summary>
    public IEnumerable<ARIMAModel> FindBestARIMAModel(int maxAutoregressiveLags, int maxMovingAvergeLags, int maxDifference, DistributionFamily distribution = DistributionFamily.Gaussian)
    {
        if (maxAutoregressiveLags < 1)
            throw new ArgumentException("Max AR lags must be 1 or greater", nameof(maxAutoregressiveLags));

        if (maxMovingAvergeLags < 1)
            throw new ArgumentException("Max AR lags must be 1 or greater", nameof(maxMovingAvergeLags));

        if (maxDifference < 0)
            throw new ArgumentException("Max AR lags must be 1 or greater", nameof(maxMovingAvergeLags));

        for (int p = 1; p <= maxAutoregressiveLags; p++)
            for (int q = 1; q <= maxMovingAvergeLags; q++)
                for (int d = 0; d <= maxDifference; d++)
                {
                    yield return ComputeModel(p, d, q, true, distribution);
                }
    }


    /// <summary>
    /// Each model is fitted when the enumeration reaches it, so cancellation stops further fitting
    /// between models but not during one. The container accepts complex roots and keeps no list of
    /// models.
    /// </summary>
    public static ARIMAModelContainer TestModels(IEnumerable<ARIMAModel> models, CancellationToken cancellationToken)
    {
        ARIMAModelContainer results = new(true, false);

        foreach (ARIMAModel model in models)
        {
            if (cancellationToken.IsCancellationRequested)
                break;

            results.Try(model);
        }

        return results;
    }


    public ARIMAModelContainer FindBestSeasonalARIMAModelCombinations(int maxARLags, int maxMALags, int maxSeasonalMALags, int maxDiff, DistributionFamily distribution, CancellationToken cancellationToken)
    {
        var combinations = SeasonalARIMAModelCombinations(maxARLags, maxMALags, maxSeasonalMALags, maxDiff, distribution);
        return TestModels(combinations, cancellationToken);
    }

    
    public IEnumerable<ARIMAModel> SeasonalARIMAModelCombinations(int maxAutoregressiveLags, int maxMovingAverageLags, int maxSeasonalMovingAvergeLags, int maxDifference, DistributionFamily distribution = DistributionFamily.Gaussian)
    {
        if (maxAutoregressiveLags < 1)
            throw new ArgumentException("Max AR lags must be 1 or greater", nameof(maxAutoregressiveLags));

        if (maxMovingAverageLags < 1)
            throw new ArgumentException("Max AR lags must be 1 or greater", nameof(maxMovingAverageLags));

        if (maxDifference < 0)
            throw new ArgumentException("Max AR lags must be 1 or greater", nameof(maxMovingAverageLags));

        // Yields maxMovingAverageLags² × maxAutoregressiveLags × maxSeasonalMovingAvergeLags ×
        // (maxDifference + 1) models: 2, 1, 1 and 0 give 4. The seasonal lags are multiples of the
        // calendar's periods per year, 12 for a monthly series.
        int periodicity = (int)Math.Round(m_calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual));
        for (int p = 1; p <= maxAutoregressiveLags; p++)
            for (int ps = 1; ps <= maxMovingAverageLags; ps++)
                for (int q = 1; q <= maxMovingAverageLags; q++)
                    for (int qs = 1; qs <= maxSeasonalMovingAvergeLags; qs++)
                        for (int d = 0; d <= maxDifference; d++)
                        {
                            // The loop variable ps, which is bounded by maxMovingAverageLags, is
                            // passed as the seasonal AR order, and the seasonal difference is
                            // fixed at 0.
                            yield return ComputeModel(p, d, q, ps, 0, qs, periodicity, true, distribution);
                        }
    }


    /// <summary>
    /// Needs an estimator of type ARIMAGaussianEstimator: for any other type the as cast gives null
    /// and the Forecast call throws. start becomes an offset from the start of the intersection.
    /// </summary>
    public (ObservationValueCollection, ObservationValueCollection) Forecast(ARIMAModel model, int start, int length)
    {
        int offsetStart = start - SeriesIntersection.StartIndex;
        var foreCast = (model.Estimator as ARIMAGaussianEstimator).Forecast(offsetStart, length);
        // Reserves room for the forecast, the requested length and one slot per missing value; the
        // loop fills only as many slots as it needs to place every forecast value.
        int count = foreCast.Item1.Count + length + m_missingValues.Count;

        var forecastValues = new Vector(count);
        var forecastErrors = new Vector(count);
        // i walks the output and j walks the forecast, and a missing key at i + offsetStart writes
        // NaN to both vectors without using up a forecast value. With offset 0, missing key 1 and
        // forecast [a, b], the output starts a, NaN, b.
        for (int i = 0, j = 0; j < foreCast.Item1.Count; i++)
        {
            if (m_missingValues.ContainsKey(i + offsetStart))
            {
                forecastValues[i] = double.NaN;
                forecastErrors[i] = double.NaN;
            }
            else
            {
                forecastValues[i] = foreCast.Item1[j];
                forecastErrors[i] = foreCast.Item2[j];
                j++;
            }
        }

        var values = new ObservationValueCollection(forecastValues, offsetStart, true);
        var errors = new ObservationValueCollection(forecastErrors, offsetStart, true);

        return (values, errors);
    }
}
