/*
 * Declares read access to the elapsed whole milliseconds as a long.
 */
namespace ZallaRen.Utilities
{
  public interface IStopwatch
  {
    long ElapsedMilliseconds
    {
      get;
    }
  }
}
