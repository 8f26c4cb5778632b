using ZallaRen.Analytics.Core;
using ZallaRen.AnalyticsProperties.Client;
using System;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Windows installer application.
    /// </summary>
    public class WindowsInstallerApplication : IApplicationInformation
    {
        /// <summary>
        /// Version, development-build, auto-update and platform values are read from the product
        /// information on each access, not captured by the constructor.
        /// </summary>
        private readonly IWindowsInstallerProductInformation m_windowsInstallerProductInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsInstallerApplication"/> class.
        /// </summary>
        /// <param name="windowsInstallerProductInformation">Windows installer product information.</param>
        /// <param name="name">Client application name.</param>
        /// <param name="id">Id.</param>
        /// <param name="helpSubfolder">Help subfolder.</param>
        public WindowsInstallerApplication(IWindowsInstallerProductInformation windowsInstallerProductInformation, string name, string id, string helpSubfolder)
        {
            // All four constructor arguments are required; each one throws ArgumentNullException
            // when null.
            ClientApplicationName = name ?? throw new ArgumentNullException(nameof(name));
            ClientApplicationId = id ?? throw new ArgumentNullException(nameof(id));
            m_windowsInstallerProductInformation = windowsInstallerProductInformation ?? throw new ArgumentNullException(nameof(windowsInstallerProductInformation));
            HelpSubfolder = helpSubfolder ?? throw new ArgumentNullException(nameof(helpSubfolder));
        }

        /// <summary>
        /// Gets the name of the client application.
        /// </summary>
        /// <value>The name of the client application.</value>
        public string ClientApplicationName
        {
            // Name, id and help subfolder are fixed at construction.
            get;
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string ClientApplicationId
        {
            get;
        }

        /// <summary>
        /// Gets the help subfolder.
        /// </summary>
        /// <value>The help subfolder.</value>
        public string HelpSubfolder
        {
            get;
        }

        /// <summary>
        /// Gets the client application version.
        /// </summary>
        /// <value>The client application version.</value>
        public Version ClientApplicationVersion => m_windowsInstallerProductInformation.InstalledVersion;

        /// <summary>
        /// Gets a value indicating whether this instance is development build.
        /// </summary>
        /// <value><c>true</c> if this instance is development build; otherwise, <c>false</c>.</value>
        public bool IsDevelopmentBuild => m_windowsInstallerProductInformation.IsDevelopmentBuild;

        /// <summary>
        /// Gets a value indicating whether this instance is auto updated.
        /// </summary>
        /// <value><c>true</c> if this instance is auto updated; otherwise, <c>false</c>.</value>
        public bool IsAutoUpdated => m_windowsInstallerProductInformation.IsAutoUpdated;

        /// <summary>
        /// Gets a value indicating whether this instance is 64 bit package.
        /// </summary>
        /// <value><c>true</c> if this instance is 64 bit package; otherwise, <c>false</c>.</value>
        public bool? Is64BitPackage => m_windowsInstallerProductInformation.Is64BitPackage;

        /// <summary>
        /// Gets a value indicating whether to unpack translations to meta attribute collection.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [unpack translations to meta attribute collection]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool UnpackTranslationsToMetaAttributeCollection => false;
    }
}
