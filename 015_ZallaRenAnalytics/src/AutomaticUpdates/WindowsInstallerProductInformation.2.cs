namespace ZallaRen.Analytics.AutomaticUpdates
{
  using System;
  using System.ComponentModel;
  using System.Security;

  using ZallaRen.Common.Logging;
  using ZallaRen.Utilities;

  /// <summary>
  /// Default implementation of <see cref="IWindowsInstallerProductInformation"/>.
  /// </summary>
  public sealed class WindowsInstallerProductInformation : IWindowsInstallerProductInformation
  {
    /// <summary>
    /// The Quanovel product name.
    /// </summary>
    public const string QuanovelProductName = "Quanovel";

    /// <summary>
    /// The Editor Tools product name.
    /// </summary>
    public const string EditorToolsProductName = "Editor Tools";

    /// <summary>
    /// The logger.
    /// </summary>
    private readonly ILogger m_logger;

    /// <summary>
    /// The product name.
    /// </summary>
    private readonly string m_productName;

    /// <summary>
    /// The registry accessor to use for finding the registry key of the product information registration.
    /// </summary>
    private readonly IRegistryAccessor m_registryAccessor;

    /// <summary>
    /// Is this product automatically updated.
    /// </summary>
    private readonly bool m_isAutoUpdated;

    /// <summary>
    /// The platform, if any, for which this application was built.
    /// </summary>
    private readonly string m_platform;

    /// <summary>
    /// The installed version of this product.
    /// </summary>
    private readonly Lazy<Version> m_installedVersion;

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowsInstallerProductInformation"/> class.
    /// </summary>
    /// <param name="logger">The logger to send warnings and errors to.</param>
    /// <param name="productName">The product name.</param>
    /// <param name="registryAccessor">The registry accessor to use for finding the registry key of the product information registration.</param>
    public WindowsInstallerProductInformation(ILogger logger, string productName, IRegistryAccessor registryAccessor)
    {
      m_logger = logger ?? throw new ArgumentNullException(nameof(logger));
      m_registryAccessor = registryAccessor ?? throw new ArgumentNullException(nameof(registryAccessor));
      m_productName = productName;
      // ProductCode is read first because the lazy version lookup and the Windows Installer
      // property getters all key on it; an empty value is treated as a corrupt installation.
      this.ProductCode = this.ReadInstalledRegistryValue<string>("ProductCode");

      if (string.IsNullOrWhiteSpace(this.ProductCode))
      {
        throw new InvalidOperationException("Corrupt installation detected. ProductCode value in registry is empty.");
      }

      // The version is queried only on first use, so building this object does not call Windows
      // Installer; a failing query surfaces later, at that first read.
      m_installedVersion = new Lazy<Version>(() => new Version(WindowsInstaller.GetProductInfo(this.ProductCode, "VersionString")));
      // A missing IsAutoUpdated value comes back as null, which compares unequal to 1, so
      // auto-update is off unless the value is exactly 1.
      m_isAutoUpdated = this.ReadInstalledRegistryValue<int?>("IsAutoUpdated") == 1;
      // Platform may be absent; a null value makes Is64BitPackage false rather than null.
      m_platform = this.ReadInstalledRegistryValue<string>("Platform");
    }

    /// <inheritdoc />
    string IWindowsInstallerProductInformation.ProductName => m_productName;

    /// <inheritdoc />
    bool IWindowsInstallerProductInformation.IsAuthorizedLimitedUserAccessApplication
    {
      get
      {
        try
        {
          try
          {
            // Patching disabled for limited users takes precedence, and an answer of "1" here
            // denies authorization without consulting AuthorizedLUAApp.
            if (WindowsInstaller.GetProductInfo(this.ProductCode, "MSIDISABLELUAPATCHING") == "1")
            {
              return false;
            }
          }
          catch (Win32Exception ex)
          {
            // A failure reading this property is only a warning, and the check goes on to
            // AuthorizedLUAApp.
            m_logger.LogWarning(ex, "An error occurred when retrieving the property MSIDISABLELUAPATCHING.");
          }

          return WindowsInstaller.GetProductInfo(this.ProductCode, "AuthorizedLUAApp") == "1";
        }
        catch (Win32Exception ex)
        {
          // Any failure reading AuthorizedLUAApp results in false, so the application is treated
          // as not authorized.
          m_logger.LogError(ex, "An error occurred when retrieving the property AuthorizedLUAApp.");
          return false;
        }
      }
    }

    /// <summary>
    /// Gets the version of the installed product.
    /// </summary>
    /// <value>The installed product version or 0.0.0.0 if no product is installed.</value>
    public Version InstalledVersion => m_installedVersion.Value;

    /// <inheritdoc />
    string IWindowsInstallerProductInformation.PackagePath =>
      WindowsInstaller.GetProductInfo(this.ProductCode, "LocalPackage");

    /// <summary>
    /// Gets the product code.
    /// </summary>
    public string ProductCode { get; }

    /// <inheritdoc />
    bool IWindowsInstallerProductInformation.IsDevelopmentBuild => this.InstalledVersion.Equals(new Version(0, 0, 0, 0));

    /// <inheritdoc />
    bool IWindowsInstallerProductInformation.IsAutoUpdated => m_isAutoUpdated;

    /// <inheritdoc />
    bool? IWindowsInstallerProductInformation.Is64BitPackage => m_platform == "x64";

    /// <summary>
    /// Reads the value for the installed product in Windows registry.
    /// </summary>
    /// <typeparam name="T">Expected value type.</typeparam>
    /// <param name="valueName">The registry value name.</param>
    /// <returns>The value.</returns>
    private T ReadInstalledRegistryValue<T>(string valueName)
    {
      try
      {
        using IRegistryKey key = m_registryAccessor.OpenSubkey(m_productName + "\\Installed");
        // A missing Installed key is reported the same way as a registry access denial, as a
        // corrupt installation.
        if (key == null)
        {
          throw new InvalidOperationException("Corrupt installation detected. Failed to read registry value " + m_productName + "\\Installed\\" + valueName);
        }

        // The cast throws InvalidCastException if the stored registry type does not match T; a
        // missing value yields null, so T must be a reference or nullable type.
        return (T)key.GetValue(valueName);
      }
      catch (SecurityException ex)
      {
        throw new InvalidOperationException("Corrupt installation detected. Failed to read registry value " + m_productName + "\\Installed\\" + valueName, ex);
      }
    }
  }
}
