/*
 * Checks a remote update XML document for a newer release of the installed product, and turns the
 * matching entry into an Update that describes what to download. DownloadUpdate skips development
 * builds and gets the document through Download. Download reads it from either a configured custom
 * address or the update-check loader, and the loader path has an unauthenticated fallback.
 * DownloadUpdate then picks the Product element whose Name matches a name derived from the package
 * architecture and the OS version. The forcedUpdate flag runs through every step: when it is set,
 * failures throw; when it is clear, they are logged and null is returned.
 */
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Download;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZallaRen.Analytics.AutomaticUpdates;

/// <summary>Provides information on available updates.</summary>
public sealed class UpdateProvider(
    ILogger logger,
    IWindowsInstallerProductInformation windowsInstallerProductInformation,
    IWebConnectorRequestor webRequestor,
    IUpdateCheckFileLoader updateCheckFileLoader,
    IUserInformation user,
    IStatusMessageManager statusMessageManager,
    IClock clock,
    ISettingsRepository settingsRepository) : IUpdateProvider
{
    /// <summary>
    /// XML namespace that qualifies every element and attribute name looked up in the update
    /// document; unqualified names would not match.
    /// </summary>
    private static readonly XNamespace UpdateNs = XNamespace.Get("http://schemas.garderen.eu/2009/update");
    /// <summary>
    /// Only the logger, product information, web requestor and user are checked for null here; the
    /// other dependencies are stored as passed.
    /// </summary>
    private readonly ILogger m_logger = logger ?? throw new ArgumentNullException(nameof(logger));
    private readonly IWindowsInstallerProductInformation m_windowsInstallerProductInformation = windowsInstallerProductInformation ?? throw new ArgumentNullException(nameof(windowsInstallerProductInformation));
    private readonly IWebConnectorRequestor m_webRequestor = webRequestor ?? throw new ArgumentNullException(nameof(webRequestor));
    private readonly IUpdateCheckFileLoader m_updateCheckFileLoader = updateCheckFileLoader;
    private readonly IStatusMessageManager m_statusMessageManager = statusMessageManager;
    private readonly IUserInformation m_user = user ?? throw new ArgumentNullException(nameof(user));
    private readonly IClock m_clock = clock;
    private readonly ISettingsRepository m_settingsRepository = settingsRepository;

    /// <summary>
    /// Returns null for "no update to offer" in every outcome that does not throw: development
    /// build, download failure, no matching product, version not newer, or malformed XML.
    /// </summary>
    async Task<Update?> IUpdateProvider.DownloadUpdate(bool forcedUpdate, CancellationToken cancellationToken)
    {
        // Development builds never contact the server. A forced check is refused with a
        // user-facing error rather than silently returning nothing.
        if (m_windowsInstallerProductInformation.IsDevelopmentBuild)
        {
            if (forcedUpdate)
            {
                throw new UserErrorException("You cannot check for updates using a development build.");
            }

            m_logger.LogDebug("Skipping update check since running development version.");
            return null;
        }

        m_logger.LogDebug("Begin update check.");

        XDocument? doc = await Download(forcedUpdate, cancellationToken).ConfigureAwait(false);
        if (doc is null)
        {
            return null;
        }

        try
        {
            string upgradeNameBuilder;
            // A null Is64BitPackage counts as 32-bit. With product name P, a 64-bit package looks
            // up "P.x64", a 32-bit one on an OS with major version 6 or higher looks up "P2015",
            // and anything older looks up "P2012".
            if (m_windowsInstallerProductInformation.Is64BitPackage ?? false)
            {
                upgradeNameBuilder = $"{m_windowsInstallerProductInformation.ProductName}.x64";
            }
            else if (Environment.OSVersion.Version.Major > 5)
            {
                upgradeNameBuilder = $"{m_windowsInstallerProductInformation.ProductName}2015";
            }
            else
            {
                upgradeNameBuilder = $"{m_windowsInstallerProductInformation.ProductName}2012";
            }

            string upgradeName = upgradeNameBuilder;

            // Takes the root Update element's Product children and picks the first whose Name
            // equals the lookup name by exact, case-sensitive comparison; later duplicates are
            // ignored.
            var productElements = doc.ElementOrThrow(UpdateNs + "Update").Elements(UpdateNs + "Product").ToList();
            var productElement = productElements.FirstOrDefault(el => upgradeName.Equals((string)el.AttributeOrThrow(UpdateNs + "Name"), StringComparison.Ordinal));

            if (productElement is null)
            {
                if (forcedUpdate)
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Update check failed, update element for product {0} was not found.", upgradeName));
                }

                m_logger.LogError($"Update check failed, update element for product {upgradeName} was not found.");
                return null;
            }

            // A version string that cannot be parsed raises an exception other than
            // ElementNotFoundException, which the handler below does not catch, so it reaches the
            // caller.
            var version = new Version((string)productElement.ElementOrThrow(UpdateNs + "Version"));
            // Equal versions count as no update, so only a strictly greater version is offered.
            if (version <= m_windowsInstallerProductInformation.InstalledVersion)
            {
                m_logger.LogDebug("No newer version found.");
                return null;
            }

            m_logger.LogInfo($"Found update to {version}.");
            string description = (string)productElement.ElementOrThrow(UpdateNs + "Description");

            // The full package URL is taken by default; the patch block below may clear it so that
            // only the patch is offered.
            string? packageValue = (string)productElement.ElementOrThrow(UpdateNs + "PackageUrl");

            string? patchValue = null;
            // ProductCode is optional; when it is absent or empty, the patch is treated as
            // applying to any installed product code.
            var productCode = (string?)productElement.Element(UpdateNs + "ProductCode");
            var patchElement = productElement.Element(UpdateNs + "Patch");
            if (patchElement is not null)
            {
                var baselineVersion = new Version((string)patchElement.ElementOrThrow(UpdateNs + "BaselineVersion"));

                patchValue = (string)patchElement.ElementOrThrow(UpdateNs + "PatchUrl");

                // Patch-only delivery needs a matching or unspecified product code and an
                // installed version at or above the patch baseline. Example: baseline 2.1 with
                // installed 2.3 gives patch only. Installed 2.0 keeps the package URL too, so both
                // URLs are returned and the package is installed together with the patch.
                if (string.IsNullOrEmpty(productCode) || m_windowsInstallerProductInformation.ProductCode == productCode)
                {
                    if (baselineVersion <= m_windowsInstallerProductInformation.InstalledVersion)
                    {
                        m_logger.LogDebug("This is an upgrade of an existing version. Using just the patch.");
                        packageValue = null;
                    }
                }
            }

            // A null package or patch value becomes a null Uri. Because && groups before ||, the
            // final flag is administrator OR (patch only AND product code matching or unspecified
            // AND the product marked as a limited-user-access application). A non-administrator
            // therefore gets true only for a patch-only update.
            return new Update(
                description,
                version,
                packageValue is null ? null : new Uri(packageValue),
                patchValue is null ? null : new Uri(patchValue),
                m_user.IsAdministrator || packageValue is null && (string.IsNullOrEmpty(productCode) || m_windowsInstallerProductInformation.ProductCode == productCode) && m_windowsInstallerProductInformation.IsAuthorizedLimitedUserAccessApplication);
        }
        catch (ElementNotFoundException ex)
        {
            // Malformed-XML failures follow the same forcedUpdate rule as the rest: wrapped and
            // thrown for a forced check, logged and swallowed otherwise.
            if (forcedUpdate)
            {
                throw new InvalidOperationException("Update check failed. Invalid response from server.", ex);
            }

            m_logger.LogError(ex, "Update check failed, invalid update XML.");
            return null;
        }
    }

    /// <summary>
    /// allowExceptions carries the caller's forcedUpdate flag. A status message is pushed for the
    /// whole download and disposed when it ends, including when an exception is thrown.
    /// </summary>
    private async Task<XDocument?> Download(bool allowExceptions, CancellationToken cancellationToken)
    {
        using (m_statusMessageManager.PushStatusMessage("Checking for update..."))
        {
            var configuration = await m_settingsRepository.Load<IAutomaticUpdateConfiguration>().ConfigureAwait(false);
            // Cancellation is checked here and inside the network requests; loading the settings
            // is not given the token.
            cancellationToken.ThrowIfCancellationRequested();

            // A non-empty custom address replaces the normal source entirely, with no fallback.
            // Each of these ends the check: a malformed address (UriFormatException from the Uri
            // constructor), a transport failure, unparsable XML, or no document.
            if (!string.IsNullOrEmpty(configuration.CustomUpdateAddress))
            {
                try
                {
                    var doc = await DownloadUpdateXml(new Uri(configuration.CustomUpdateAddress), cancellationToken).ConfigureAwait(false);
                    if (doc != null)
                    {
                        return doc;
                    }

                    if (allowExceptions)
                    {
                        throw new InvalidOperationException("Failed to check for update. No data returned from CustomUpdateAddress=" + configuration.CustomUpdateAddress);
                    }

                    m_logger.LogError($"Failed to download update XML. No data returned from CustomUpdateAddress='{configuration.CustomUpdateAddress}'");
                    return null;
                }
                catch (WebConnectorException wce)
                {
                    if (allowExceptions)
                    {
                        throw new InvalidOperationException("Failed to check for update using CustomUpdateAddress=" + configuration.CustomUpdateAddress, wce);
                    }

                    m_logger.LogError(wce, $"Failed to download update XML. CustomUpdateAddress='{configuration.CustomUpdateAddress}'");
                    return null;
                }
                catch (System.Xml.XmlException ex)
                {
                    if (allowExceptions)
                    {
                        throw new InvalidOperationException("Update check failed. Invalid response from server when using CustomUpdateAddress=" + configuration.CustomUpdateAddress, ex);
                    }

                    m_logger.LogError(ex, $"Failed to parse update XML. CustomUpdateAddress='{configuration.CustomUpdateAddress}'");
                    return null;
                }
                catch (UriFormatException ex)
                {
                    if (allowExceptions)
                    {
                        throw new InvalidOperationException("Update check failed. Invalid URI CustomUpdateAddress=" + configuration.CustomUpdateAddress, ex);
                    }

                    m_logger.LogError(ex, $"Invalid URI when checking for updates. CustomUpdateAddress='{configuration.CustomUpdateAddress}'");
                    return null;
                }
            }
            else
            {
                // Default source: the update-check loader returns a result carrying either Data or
                // a DownloadError.
                var result = await m_updateCheckFileLoader.DownloadUpdateCheckFile(cancellationToken).ConfigureAwait(false);
                if (result.Data != null)
                {
                    return result.Data;
                }
                else
                {
                    // When the loader produced no document, the request is retried without
                    // authentication against a fixed address. The clock's UTC tick count is
                    // appended as a query parameter, so each attempt uses a different address. A
                    // null document from this attempt is returned as is.
                    m_logger.LogWarning(result.DownloadError, "Failed to download update XML. Will try without authorization.");
                    // Try to fallback to non-authenticated download
                    try
                    {
                        XDocument? doc = await DownloadUpdateXml(new Uri("https://app1.updates.example/app/UpdateChecker?timestamp=" + m_clock.UtcNow.Ticks), cancellationToken).ConfigureAwait(false);
                        return doc;
                    }
                    catch (WebConnectorException ex)
                    {
                        if (allowExceptions)
                        {
                            throw new InvalidOperationException("Failed to check for update.", ex);
                        }

                        m_logger.LogError(ex, "Failed to download update XML");
                        return null;
                    }
                    catch (System.Xml.XmlException ex)
                    {
                        if (allowExceptions)
                        {
                            throw new InvalidOperationException("Update check failed. Invalid response from server.", ex);
                        }

                        m_logger.LogError(ex, "Failed to parse update XML");
                        return null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the request, wraps the response stream in a reader and parses the entire body with
    /// XDocument.Load. Invalid XML raises XmlException, which the callers handle. The reader and
    /// the response are disposed once parsing ends.
    /// </summary>
    private async Task<XDocument?> DownloadUpdateXml(Uri updateAddress, CancellationToken cancellationToken)
    {
        using (var response = await m_webRequestor.SendRequestAsync(updateAddress, null, XmlRequestData.Get((WebRequestContext?)null), SendRequestOptions.None, null, null, cancellationToken).ConfigureAwait(false))
        {
            using (System.IO.TextReader tr = new System.IO.StreamReader(response.ResponseStream()))
            {
                return XDocument.Load(tr);
            }
        }
    }
}
