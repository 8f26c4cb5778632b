/*
 * Read-only access to observation values by integer position.
 */
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common.Entities;

public interface IObservationValueVector
{
  public ObservationValue this[int index] { get; }
}
