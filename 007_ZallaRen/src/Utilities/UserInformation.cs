using System;
using System.Security.Principal;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// The Windows user that runs the program: an administrator may install every update.
  /// </summary>
  public sealed class UserInformation : IUserInformation
  {
    public bool IsAdministrator
    {
      get
      {
        if (!OperatingSystem.IsWindows())
          return false;
        using var identity = WindowsIdentity.GetCurrent();
        return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
      }
    }
  }
}
