/*
 * Declares a single method returning an IStopwatch, which exposes only elapsed milliseconds.
 */
namespace ZallaRen.Utilities
{
  public interface IStopwatchFactory
  {
    IStopwatch StartNew();
  }
}
