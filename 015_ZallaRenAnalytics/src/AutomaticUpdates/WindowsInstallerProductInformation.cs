/*
 * Describes the installed product from registry values under "<product name>\Installed" and from
 * Windows Installer product properties. The constructor reads ProductCode, IsAutoUpdated and
 * Platform once and fails if ProductCode is missing or blank. The installed version is read from
 * Windows Installer on first use and then kept, while the package path and the limited-user flags
 * are queried again on each access.
 */
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;
using System;
using System.ComponentModel;
using System.Security;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Windows installer product information.
    /// </summary>
    /// <seealso cref="ZallaRen.Analytics.AutomaticUpdates.IWindowsInstallerProductInformation" />
    public sealed class WindowsInstallerProductInformation : IWindowsInstallerProductInformation
    {
        /// <summary>
        /// The quanovel product name.
        /// </summary>
        public const string QuanovelProductName = "Quanovel";
        
        /// <summary>
        /// The editor tools product name
        /// </summary>
        public const string EditorToolsProductName = "Editor Tools";
        private readonly ILogger m_logger;
        private readonly string m_productName;
        private readonly IRegistryAccessor m_registryAccessor;
        private readonly bool m_isAutoUpdated;
        private readonly string? m_platform;
        /// <summary>
        /// Created in the constructor but evaluated on first access of InstalledVersion, so a
        /// Win32Exception or a malformed version string surfaces there, not at construction.
        /// </summary>
        private readonly Lazy<Version> m_installedVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsInstallerProductInformation"/> class.
        /// </summary>
        /// <param name="logger">Logger to use.</param>
        /// <param name="productName">Product.</param>
        /// <param name="registryAccessor">Registry accessor.</param>
        public WindowsInstallerProductInformation(
            ILogger logger,
            string productName,
            IRegistryAccessor registryAccessor)
        {
            m_logger = logger ?? throw new ArgumentNullException(nameof(logger));
            m_registryAccessor = registryAccessor ?? throw new ArgumentNullException(nameof(registryAccessor));

            m_productName = productName;

            // Read first because the lazy version and every Windows Installer query are keyed by
            // it; a missing value casts to null and is rejected by the check below.
            ProductCode = ReadInstalledRegistryValue<string>("ProductCode")!;
            if (string.IsNullOrWhiteSpace(ProductCode))
            {
                throw new InvalidOperationException("Corrupt installation detected. ProductCode value in registry is empty.");
            }

            m_installedVersion = new Lazy<Version>(() => new Version(WindowsInstaller.GetProductInfo(ProductCode, "VersionString")!));

            // Only an integer 1 counts as auto-updated; a missing value gives null and so false,
            // while a value of another registry type fails the cast.
            m_isAutoUpdated = ReadInstalledRegistryValue<int?>("IsAutoUpdated") == 1;
            m_platform = ReadInstalledRegistryValue<string>("Platform");
        }

        string IWindowsInstallerProductInformation.ProductName => m_productName;

        bool IWindowsInstallerProductInformation.IsAuthorizedLimitedUserAccessApplication
        {
            get
            {
                // Check for new, custom property.
                try
                {
                    // MSIDISABLELUAPATCHING equal to "1" returns false outright; any other value,
                    // or a query error logged as a warning, falls through to AuthorizedLUAApp, and
                    // an error there returns false.
                    if (WindowsInstaller.GetProductInfo(ProductCode, "MSIDISABLELUAPATCHING") == "1")
                    {
                        return false;
                    }
                }
                catch (Win32Exception ex)
                {
                    m_logger.LogWarning(ex, "An error occurred when retrieving the property MSIDISABLELUAPATCHING.");
                }

                // Fall back to the old standard property (if the new property doesn't exist).
                try
                {
                    return WindowsInstaller.GetProductInfo(ProductCode, "AuthorizedLUAApp") == "1";
                }
                catch (Win32Exception ex)
                {
                    m_logger.LogError(ex, "An error occurred when retrieving the property AuthorizedLUAApp.");
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the version of the product installed.
        /// </summary>
        /// <value>The version of the product installed.</value>
        public Version InstalledVersion => m_installedVersion.Value;

        string IWindowsInstallerProductInformation.PackagePath => WindowsInstaller.GetProductInfo(ProductCode, "LocalPackage")!;

        /// <summary>
        /// Gets the windows installer product code.
        /// </summary>
        /// <value>The windows installer product code.</value>
        public string ProductCode
        {
            get;
        }

        bool IWindowsInstallerProductInformation.IsDevelopmentBuild => InstalledVersion.Equals(new Version(0, 0, 0, 0));

        bool IWindowsInstallerProductInformation.IsAutoUpdated => m_isAutoUpdated;

        /// <summary>
        /// A missing Platform value gives false, never null, even though the type allows null.
        /// </summary>
        bool? IWindowsInstallerProductInformation.Is64BitPackage => m_platform == "x64";

        private T ReadInstalledRegistryValue<T>(string valueName)
        {
            try
            {
                using (IRegistryKey? hklm = m_registryAccessor.OpenSubkey(m_productName + "\\Installed"))
                {
                    // A missing subkey and a SecurityException both become
                    // InvalidOperationException naming the key path and value; other exceptions
                    // pass through unchanged. The cast to T throws for a value of another type,
                    // while a missing value gives null.
                    if (hklm is null)
                        throw new InvalidOperationException("Corrupt installation detected. Failed to read registry value " + m_productName + "\\Installed\\" + valueName);

                    return (T)hklm.GetValue(valueName)!;
                }
            }
            catch (SecurityException se)
            {
                throw new InvalidOperationException("Corrupt installation detected. Failed to read registry value " + m_productName + "\\Installed\\" + valueName, se);
            }
        }
    }
}
