/*
 * Adds a start index and count to an indexable observation value vector.
 */
namespace ZallaRen.DataSeries;

public interface IObservationValueResultVector : IObservationValueVector
{
    #region Public methods

    int StartIndex { get; }

    int Count { get; }

    #endregion
}
