/*
 * Builds date and value arrays from a Series. The result exposes a DateTime array and a double
 * array.
 */
using System;
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    public interface IEViewsObservationValueCreator
    {
        IObservationValueCreatorResult CreateValuesFromSeries(Series series);
    }

    public interface IObservationValueCreatorResult
    {
        DateTime[] AllDates { get; }

        double[] Values { get; }
    }
}
