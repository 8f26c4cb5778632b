/*
 * Declares a single Fail method taking a message string.
 */
namespace ZallaRen.Utilities
{
  public interface IDebug
  {
    void Fail(string message);
  }
}
