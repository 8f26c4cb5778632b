/*
 * Declares a database file path and two read-only pooling switches.
 */
namespace ZallaRen.Utilities
{
  public interface IDatabaseAccessorConfiguration
  {
    string DatabaseFilePath
    {
      get;
    }

    bool ConnectionPooling
    {
      get;
    }

    bool CommandPooling
    {
      get;
    }
  }
}
