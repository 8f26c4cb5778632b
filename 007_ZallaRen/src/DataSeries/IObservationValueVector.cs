/*
 * Read-only access to ObservationValue items by integer position.
 */
namespace ZallaRen.DataSeries;

public interface IObservationValueVector
{
    #region Public methods

    ObservationValue this[int index] { get; }

    #endregion
}
