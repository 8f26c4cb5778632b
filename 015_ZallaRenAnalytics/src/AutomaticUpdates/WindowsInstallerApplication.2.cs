namespace ZallaRen.Analytics.AutomaticUpdates
{
  using System;

  using ZallaRen.Analytics.Analyses;

  /// <summary>
  /// Represents a generic Windows Installer registered application.
  /// </summary>
  public class WindowsInstallerApplication : IApplicationInformation
  {
    #region Fields

    /// <summary>
    /// The underlying product information.
    /// </summary>
    private readonly IWindowsInstallerProductInformation m_windowsInstallerProductInformation;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowsInstallerApplication"/>.
    /// </summary>
    /// <param name="windowsInstallerProductInformation">The Windows Installer product information.</param>
    /// <param name="name">The application name.</param>
    /// <param name="id">The application GUID id.</param>
    /// <param name="helpSubfolder">The subfolder to use when looking for help files.</param>
    public WindowsInstallerApplication(
      IWindowsInstallerProductInformation windowsInstallerProductInformation, string name, string id, string helpSubfolder)
    {
      // Each argument is checked in turn and the first null one throws, so no half-built instance
      // escapes; helpSubfolder is checked last, after the product information.
      this.ClientApplicationName = name ?? throw new ArgumentNullException(nameof(name));
      this.ClientApplicationId = id ?? throw new ArgumentNullException(nameof(id));
      // Version, development-build, auto-update and platform values are all read through this
      // object on every access; none of them are cached here.
      m_windowsInstallerProductInformation = windowsInstallerProductInformation ?? throw new ArgumentNullException(nameof(windowsInstallerProductInformation));
      this.HelpSubfolder = helpSubfolder ?? throw new ArgumentNullException(nameof(helpSubfolder));
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the application name.
    /// </summary>
    public string ClientApplicationName { get; }

    /// <summary>
    /// Gets the application GUID id.
    /// </summary>
    public string ClientApplicationId { get; }

    /// <summary>
    /// Gets the subfolder to use when looking for help files.
    /// </summary>
    public string HelpSubfolder { get; }

    /// <summary>
    /// Gets the application version.
    /// </summary>
    public Version ClientApplicationVersion => m_windowsInstallerProductInformation.InstalledVersion;

    /// <summary>
    /// Gets a value indicating whether this is a development build.
    /// </summary>
    public bool IsDevelopmentBuild => m_windowsInstallerProductInformation.IsDevelopmentBuild;

    /// <summary>
    /// Gets a value indicating whether this application should be automatically updated when a newer version is available.
    /// </summary>
    public bool IsAutoUpdated => m_windowsInstallerProductInformation.IsAutoUpdated;

    /// <summary>
    /// Gets a value indicating whether the application is installed using a 64-bit package.
    /// </summary>
    public bool? Is64BitPackage => m_windowsInstallerProductInformation.Is64BitPackage;

    /// <summary>
    /// Gets a value indicating whether translations should be unpacked to a meta attribute collection.
    /// </summary>
    public virtual bool UnpackTranslationsToMetaAttributeCollection => false;

    #endregion
  }
}
