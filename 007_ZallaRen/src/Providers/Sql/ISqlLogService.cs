/*
 * Declares a single read-write switch, EnableLogging, and no other members.
 */
namespace ZallaRen.Providers.Sql
{
  public interface ISqlLogService
  {
    bool EnableLogging
    {
      get;
      set;
    }
  }
}
