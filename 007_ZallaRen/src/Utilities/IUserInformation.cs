/*
 * Declares one read-only flag saying whether the user is an administrator.
 */
namespace ZallaRen.Utilities
{
  public interface IUserInformation
  {
    bool IsAdministrator
    {
      get;
    }
  }
}
