using System;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Product information for a build that the Windows installer did not install (a development
    /// build): the facts are the ones given, nothing is read from the installer or the registry,
    /// and the product is never updated automatically.
    /// </summary>
    public sealed class DummyWindowsInstallerProductInformation : IWindowsInstallerProductInformation
    {
        public DummyWindowsInstallerProductInformation(string productName, bool isAuthorizedLimitedUserAccessApplication, Version installedVersion, string packagePath, string productCode)
        {
            ProductName = productName;
            IsAuthorizedLimitedUserAccessApplication = isAuthorizedLimitedUserAccessApplication;
            InstalledVersion = installedVersion ?? throw new ArgumentNullException(nameof(installedVersion));
            PackagePath = packagePath;
            ProductCode = productCode;
        }

        public string ProductName { get; }

        public bool IsAuthorizedLimitedUserAccessApplication { get; }

        public Version InstalledVersion { get; }

        public string PackagePath { get; }

        public string ProductCode { get; }

        /// <summary>
        /// As for an installed product: only version 0.0.0.0 is a development build.
        /// </summary>
        public bool IsDevelopmentBuild => InstalledVersion.Equals(new Version(0, 0, 0, 0));

        public bool IsAutoUpdated => false;

        /// <summary>
        /// No package was installed, so its bitness is not known.
        /// </summary>
        public bool? Is64BitPackage => null;
    }
}
