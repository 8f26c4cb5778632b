/*
 * Read-only details of the installed Windows Installer product and its package. Is64BitPackage is
 * nullable, so the bitness can be left unknown.
 */
using System;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    public interface IWindowsInstallerProductInformation
    {
        string ProductName {get;}
        bool IsAuthorizedLimitedUserAccessApplication {get;}
        Version InstalledVersion { get; }
        string PackagePath { get; }
        string ProductCode { get; }
        bool IsDevelopmentBuild { get; }
        bool IsAutoUpdated { get; }
        bool? Is64BitPackage { get; }
    }
}
