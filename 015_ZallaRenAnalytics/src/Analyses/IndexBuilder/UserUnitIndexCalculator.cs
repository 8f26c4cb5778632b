namespace ZallaRen.Analytics.Analyses.IndexBuilder;

using System; 
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common.Entities;

/// <summary>Index calculator for variable units</summary>
/// <remarks>
/// Each series in the collection will have an assigned weight which is specified in units. Each of the units
/// represent a portfolio of securities for each period that can be represented by the Calendar object.
/// This index makes the following assumptions:
/// 1. If all weighted values are missing in the calculation then the index itself will contain a missing value.
/// 2. When units change then the index value continues from that point on from the changed unit.
/// 3. Uses the UnitWeights specified by the user..
/// </remarks>
public sealed class UserUnitIndexCalculator : IndexWithUserWeightCalculator
{
    /// <summary>Constructor for calculator</summary>
    /// <param name="properties">Search properties to build the index with</param>
    public UserUnitIndexCalculator(IndexBuilderProperties? properties) : base(properties)
    {
    }

    /// <summary>An index makes no assumptions about the sign you place on the weights</summary>
    public override string AnalysisLegendDescription => "index variable units";

    /// <summary>
    /// This will calculate the index between the given start index and end index. If the series
    /// contained RET for example then you would expect the index to give the return based on the
    /// weights you apply.
    /// </summary>
    /// <param name="calendar">Calendar that is assigned to the data</param>
    /// <param name="startIndex">Start index for result calculation</param>
    /// <param name="endIndex">End index for result calculation</param>
    /// <param name="coordinator"></param>
    /// <see cref="UserWeightAggregateCalculator"/>
    /// <see cref="UserWeightAggregateCalculator"/>
    /// <see cref="UserUnitIndexCalculator"/>
    public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
    {
        // Some sanity checks
        if (!IsInitialized) throw new InvalidOperationException("Index calculator is not initialized");
        if (endIndex < startIndex) throw new ArgumentOutOfRangeException(nameof(endIndex), endIndex, "The end index must not be before the start index");
        if (ActiveSeries.Count == 0) throw new CalculationException("There are no active series");
        // The first nonzero sum is divided into the start value, so a zero start value would make
        // every later point zero.
        if (IsZero(Properties!.StartValue)) throw new CalculationException("The start value must not be zero");

        // check for pre-requisites of the calculation.
        // This calculation needs some number of units (or weights) to carry out.
        // aggregates can carry out without unit, but not the index.
        // If the prerequisites are not met, an empty series is returned.

        if (startIndex == endIndex || CustomWeights.Count == 0)
        {
            // No points to calculate on, so return empty series
            IndexSeries = new Series("Index", null, new ObservationValueCollection(Array.Empty<ObservationValue>(), calendar.StartIndex), calendar, MetaAttributes);
            return;
        }

        // if there is no problem in prerequisites, just carry out the calculation.
        
        // Skip forward to start index
        ObservationValue[] observations = new ObservationValue[endIndex - startIndex];
        // CustomWeights is read as ordered by its First index; entry 0 applies from the start, and
        // int.MaxValue means no further change.
        int nextValueDateIndex = CustomWeights.Count > 1 ? CustomWeights[1].First : int.MaxValue;
        List<double> currentWeight = CustomWeights[0].Second;
        int nextWeightIndex = 1;

        // The start value of the index is used to rescale the entire index in a moment
        ObservationValue indexScaler = ObservationValue.Missing;

        // Now we just need to calculate the index in the interval and return a correctly scaled series
        // Sum the values for each series;
        for (int i = startIndex, j = 0; i < endIndex; ++i, ++j)
        {
            // Cancelling returns without assigning IndexSeries, so any earlier result is kept.
            if (coordinator.CancellationPending) return;
            // First do we need to update the weights for the series
            while (i >= nextValueDateIndex)
            {
                // Every weight set starting at or before this index is applied in turn, so the
                // latest one that applies is in use.
                currentWeight = CustomWeights[nextWeightIndex].Second;
                nextWeightIndex++;
                nextValueDateIndex = CustomWeights.Count > nextWeightIndex ? CustomWeights[nextWeightIndex].First : int.MaxValue;
            }

            // Potentially calculate a new observation value
            bool hasValue = false;
            ObservationValue newSum = new ObservationValue(0);
            for (int k = 0; k < ActiveSeries.Count; ++k)
            {
                // currentWeight must hold one entry per active series, in the same order as
                // ActiveSeries.
                double factor = currentWeight[k];
                // Zero-unit series are skipped, so a missing value in a series with no holding
                // cannot make the point missing.
                if (!IsZero(factor))
                {
                    ObservationValue component = ActiveSeries[k].Series.Observations[i] * new ObservationValue(factor);
                    // A missing observation drops out of the sum instead of making the whole point
                    // missing.
                    if (!component.IsMissing)
                    {
                        newSum += component;
                        hasValue = true;
                    }
                }
            }

            // Set the new value to missing value if no series with a weight not equal to zero has a value for the date.
            if (hasValue)
            {
                // The scaler is fixed by the first point with a nonzero sum; points before it have
                // a missing scaler. For example, start value 100 over a first sum of 250 gives a
                // scaler of 0.4, so a later sum of 275 shows as 110.
                if (indexScaler.IsMissing && !IsZero(newSum.Value))
                {
                    indexScaler = new ObservationValue(Properties!.StartValue / newSum.Value);
                }

                // Units are not rescaled when they change, so a change in units can make the index
                // jump at that point.
                observations[j] = newSum * indexScaler;
            }
            else
            {
                // The point is missing when every series with nonzero units is missing here.
                observations[j] = ObservationValue.Missing;
            }
        }

        // Create the new series index;
        IndexSeries = new Series("Index", null, new ObservationValueCollection(observations, startIndex), calendar, MetaAttributes);
    }
}
