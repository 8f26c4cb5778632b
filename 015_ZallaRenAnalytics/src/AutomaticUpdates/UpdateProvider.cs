/*
 * Checks a web feed for a newer version of the installed product and describes what to download,
 * as an Update object or null when there is nothing to do. DownloadUpdate first skips development
 * builds, then asks Download for the update XML. Download tries a configured custom address, then
 * the update check file loader, then an unauthenticated request. Both raw requests go through
 * DownloadUpdateXml. The forced flag sets the failure mode throughout: when true, problems become
 * exceptions for the caller; when false, they are logged and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using System.Linq;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Its injected collaborators are only read after construction, so one instance can serve
    /// repeated checks.
    /// </summary>
    public sealed class UpdateProvider : IUpdateProvider
    {
        private readonly ILogger m_logger;
        private readonly IWindowsInstallerProductInformation m_windowsInstallerProductInformation;
        private readonly IWebConnectorRequestor m_webRequestor;
        private readonly IUpdateCheckFileLoader m_updateCheckFileLoader;
        private readonly IStatusMessageManager m_statusMessageManager;
        private readonly IUserInformation m_user;
        private readonly IClock m_clock;
        private readonly ISettingsRepository m_settingsRepository;

        /// <summary>
        /// Only the logger, product information, web requestor and user are null-checked here; the
        /// remaining four are stored as given and first used during a check.
        /// </summary>
        public UpdateProvider(
            ILogger logger,
            IWindowsInstallerProductInformation windowsInstallerProductInformation,
            IWebConnectorRequestor webRequestor,
            IUpdateCheckFileLoader updateCheckFileLoader,
            IUserInformation user,
            IStatusMessageManager statusMessageManager,
            IClock clock,
            ISettingsRepository settingsRepository)
        {
            m_logger = logger ?? throw new ArgumentNullException(nameof(logger));
            m_windowsInstallerProductInformation = windowsInstallerProductInformation ?? throw new ArgumentNullException(nameof(windowsInstallerProductInformation));
            m_webRequestor = webRequestor ?? throw new ArgumentNullException(nameof(webRequestor));
            m_user = user ?? throw new ArgumentNullException(nameof(user));
            m_updateCheckFileLoader = updateCheckFileLoader;
            m_statusMessageManager = statusMessageManager;
            m_clock = clock;
            m_settingsRepository = settingsRepository;
        }

        /// <summary>
        /// Returns null when no check runs, no newer version exists, or a non-forced check fails; a
        /// forced check reports these failures by throwing instead.
        /// </summary>
        async Task<Update> IUpdateProvider.DownloadUpdate(bool forcedUpdate, CancellationToken cancellationToken)
        {
            // Development builds never contact the server; only an explicit forced check is told
            // why, through a user-facing error.
            if (m_windowsInstallerProductInformation.IsDevelopmentBuild)
            {
                if (forcedUpdate)
                {
                    throw new UserErrorException(
                        "You cannot check for updates using a development build.");
                }
                m_logger.LogDebug("Skipping update check since running development version.");
                return null;
            }

            m_logger.LogDebug("Begin update check.");

            XDocument xml = await Download(forcedUpdate, cancellationToken).ConfigureAwait(false);
            // Null means Download already logged a non-forced failure, so nothing more is reported
            // here.
            if (xml == null)
            {
                return null;
            }

            // Required elements and attributes are read with the OrThrow helpers; an
            // ElementNotFoundException from this block is turned into a forced-mode exception or a
            // logged null by the catch below.
            try
            {
                List<XElement> productElements =
                    xml.ElementOrThrow(UpdateNs + "Update").Elements(UpdateNs + "Product").ToList();

                string upgradeName;
                // Picks which Product entry applies to this install. With ProductName "App", a
                // 64-bit package gives "App.x64". Otherwise Windows major version 6 or later gives
                // "App2015" and version 5 or lower gives "App2012". Any value other than true
                // takes the 32-bit branch.
                if (m_windowsInstallerProductInformation.Is64BitPackage == true)
                {
                    upgradeName = m_windowsInstallerProductInformation.ProductName + ".x64";
                }
                else
                {
                    if (Environment.OSVersion.Version.Major > 5)
                    {
                        upgradeName = m_windowsInstallerProductInformation.ProductName + "2015";
                    }
                    else
                    {
                        upgradeName = m_windowsInstallerProductInformation.ProductName + "2012";
                    }
                }

                //Compare update name as a filter
                XElement productElement = productElements
                        .FirstOrDefault(element => upgradeName.Equals((string)element.AttributeOrThrow(UpdateNs + "Name"), StringComparison.Ordinal));

                if (productElement == null)
                {
                    if (forcedUpdate)
                    {
                        throw new InvalidOperationException(
                            string.Format(CultureInfo.CurrentCulture, "Update check failed, update element for product {0} was not found.",
                                            upgradeName));
                    }
                    else
                    {
                        m_logger.LogError($"Update check failed, update element for product {upgradeName} was not found.");
                        return null;
                    }
                }

                Version version = new Version((string)productElement.ElementOrThrow(UpdateNs + "Version"));
                if (version <= m_windowsInstallerProductInformation.InstalledVersion)
                {
                    m_logger.LogDebug("No newer version found.");
                    return null;
                }

                m_logger.LogInfo($"Found update to {version}.");

                string description = (string)productElement.ElementOrThrow(UpdateNs + "Description");
                string packageUrl = (string)productElement.ElementOrThrow(UpdateNs + "PackageUrl");
                string patchUrl = null;

                // ProductCode is optional; when absent or empty, the patch is treated as
                // applicable to any installed product code.
                string productCode = (string)productElement.Element(UpdateNs + "ProductCode");
                XElement patch = productElement.Element(UpdateNs + "Patch");
                // A patch replaces the full package only when the product codes are compatible and
                // the installed version has reached the baseline. For example, baseline 2.0 with
                // 2.1 installed drops packageUrl, while 1.9 installed keeps both URLs. The patch
                // URL is kept in every case where a Patch element exists.
                if (patch != null)
                {
                    Version baselineVersion = new Version((string)patch.ElementOrThrow(UpdateNs + "BaselineVersion"));
                    patchUrl = (string)patch.ElementOrThrow(UpdateNs + "PatchUrl");
                    if (string.IsNullOrEmpty(productCode) ||
                        m_windowsInstallerProductInformation.ProductCode == productCode)
                    {
                        if (baselineVersion <= m_windowsInstallerProductInformation.InstalledVersion)
                        {
                            m_logger.LogDebug("This is an upgrade of an existing version. Using just the patch.");
                            packageUrl = null;
                        }
                    }
                }

                // The final argument is true for administrators. It is also true for a patch-only
                // update when product codes are compatible and the installed application is
                // authorized for limited user access.
                return new Update(
                    description,
                    version,
                    packageUrl == null ? null : new Uri(packageUrl),
                    patchUrl == null ? null : new Uri(patchUrl),
                    m_user.IsAdministrator ||
                    (packageUrl == null &&
                     (string.IsNullOrEmpty(productCode) ||
                      m_windowsInstallerProductInformation.ProductCode == productCode) &&
                     m_windowsInstallerProductInformation.IsAuthorizedLimitedUserAccessApplication));
            }
            catch (ElementNotFoundException ex)
            {
                if (forcedUpdate)
                {
                    throw new InvalidOperationException(
                        "Update check failed. Invalid response from server.", ex);
                }
                else
                {
                    m_logger.LogError(ex, "Update check failed, invalid update XML.");
                    return null;
                }
            }
        }

        /// <summary>
        /// Every element and attribute name in the update XML is qualified with this namespace, so
        /// unqualified names in a response will not match.
        /// </summary>
        static readonly XNamespace UpdateNs = XNamespace.Get("http://schemas.mbnd.eu/2009/update");

        /// <summary>
        /// Produces the update document from one of three sources, or null when a non-forced
        /// attempt fails. allowExceptions carries the caller's forced flag.
        /// </summary>
        async Task<XDocument> Download(bool allowExceptions, CancellationToken cancellationToken)
        {
            // The status message stays pushed for the whole download and is released on every exit
            // path, including exceptions.
            using (IStatusMessageReference statusMessageReference = m_statusMessageManager.PushStatusMessage("Checking for update..."))
            {
                IAutomaticUpdateConfiguration configuration = await m_settingsRepository.Load<IAutomaticUpdateConfiguration>().ConfigureAwait(false);
                // The settings load takes no token, so cancellation is checked here before any
                // network request.
                cancellationToken.ThrowIfCancellationRequested();

                // A configured custom address is used exclusively. Every path in this block
                // returns or throws, so failures here never fall back to the default sources.
                if (!string.IsNullOrEmpty(configuration.CustomUpdateAddress))
                {
                    try
                    {
                        Uri uri = new Uri(configuration.CustomUpdateAddress);
                        XDocument xml = await DownloadUpdateXml(uri, cancellationToken).ConfigureAwait(false);

                        if (xml != null)
                        {
                            return xml;
                        }
                        else if (allowExceptions)
                        {
                            // Thrown inside the try but not matched by any of its catch clauses,
                            // so it reaches the caller unchanged.
                            throw new InvalidOperationException("Failed to check for update. No data returned from CustomUpdateAddress=" + configuration.CustomUpdateAddress);
                        }
                        else
                        {
                            m_logger.LogError($"Failed to download update XML. No data returned from CustomUpdateAddress='{configuration.CustomUpdateAddress}'");
                            return null;
                        }
                    }
                    catch (WebConnectorException ex)
                    {
                        if (allowExceptions)
                        {
                            throw new InvalidOperationException("Failed to check for update using CustomUpdateAddress=" + configuration.CustomUpdateAddress, ex);
                        }
                        else
                        {
                            m_logger.LogError(ex, $"Failed to download update XML. CustomUpdateAddress='{configuration.CustomUpdateAddress}'");
                            return null;
                        }
                    }
                    catch (XmlException ex)
                    {
                        if (allowExceptions)
                        {
                            throw new InvalidOperationException("Update check failed. Invalid response from server when using CustomUpdateAddress=" + configuration.CustomUpdateAddress, ex);
                        }
                        else
                        {
                            m_logger.LogError(ex, $"Failed to parse update XML. CustomUpdateAddress='{configuration.CustomUpdateAddress}'");
                            return null;
                        }
                    }
                    catch (UriFormatException ex)
                    {
                        if (allowExceptions)
                        {
                            throw new InvalidOperationException("Update check failed. Invalid URI CustomUpdateAddress=" + configuration.CustomUpdateAddress, ex);
                        }
                        else
                        {
                            m_logger.LogError(ex, $"Invalid URI when checking for updates. CustomUpdateAddress='{configuration.CustomUpdateAddress}'");
                            return null;
                        }
                    }
                }

                // The update check file loader is the first default source; its Data is used as is
                // when present.
                DownloadResult<XDocument> result = await m_updateCheckFileLoader.DownloadUpdateCheckFile(cancellationToken).ConfigureAwait(false);
                if (result.Data != null)
                {
                    return result.Data;
                }

                // The loader's error is logged only as a warning because a second attempt follows.
                m_logger.LogWarning(result.DownloadError, "Failed to download update XML. Will try without authorization.");

                try
                {
                    // Appending the clock's current tick count makes each fallback request address
                    // distinct. Unlike the custom address, this URI is built from a fixed literal,
                    // so no UriFormatException handling is needed.
                    Uri uri = new Uri("https://app1.vendor.example/app/UpdateChecker?timestamp=" + m_clock.UtcNow.Ticks);
                    return await DownloadUpdateXml(uri, cancellationToken).ConfigureAwait(false);
                }
                catch (WebConnectorException ex)
                {
                    if (allowExceptions)
                    {
                        throw new InvalidOperationException("Failed to check for update.", ex);
                    }
                    else
                    {
                        m_logger.LogError(ex, "Failed to download update XML");
                        return null;
                    }
                }
                catch (XmlException ex)
                {
                    if (allowExceptions)
                    {
                        throw new InvalidOperationException(
                            "Update check failed. Invalid response from server.", ex);
                    }
                    else
                    {
                        m_logger.LogError(ex, "Failed to parse update XML");
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Sends a plain request with the XML request data and no extra options, then parses the
        /// whole response. Transport failures surface as WebConnectorException and malformed
        /// content as XmlException, both handled by Download.
        /// </summary>
        private async Task<XDocument> DownloadUpdateXml(Uri updateAddress, CancellationToken cancellationToken)
        {
            using (IWebConnectorResponse xmlResponse = await m_webRequestor.SendRequestAsync(updateAddress, null, XmlRequestData.Get(), SendRequestOptions.None, null, null, cancellationToken).ConfigureAwait(false))
            {
                // The StreamReader picks the text encoding from a byte order mark when present and
                // reads UTF-8 otherwise.
                using (TextReader textReader = new StreamReader(xmlResponse.ResponseStream()))
                {
                    // The document is fully loaded into memory before the reader and response are
                    // disposed, so the returned XDocument does not depend on the closed stream.
                    XDocument xml = XDocument.Load(textReader);

                    return xml;
                }
            }
        }
    }
}
