/*
 * Declares one call taking a file path and a separate display file name.
 */
namespace ZallaRen.Utilities
{
  public interface ILaunchMailInvoker
  {
    void LaunchMail(string pathToFile, string displayFileName);
  }
}
