/*
 * Downloads the files named by an Update, checks their signatures and starts msiexec to install
 * them. DownloadAsync records the update and fills m_msiFile (a full package written to a
 * temporary file) and/or m_mspCacheFile (a patch left in the internet cache), reporting one
 * progress scale that ends at 100 across both files. LaunchInstallation must follow a successful
 * download and relies on the state kept in the shared instance fields. It verifies each file's
 * signer against publisher certificates embedded as resources and through WinTrust. It then
 * decides between a major upgrade and a reinstall by comparing product codes, and builds the
 * msiexec command line.
 */
using ZallaRen.Communication.Download;
using ZallaRen.Logging;
using ZallaRen.Utilities;
using ZallaRen.Common.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using Action = System.Action<int>;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.AutomaticUpdates;

/// <summary>Downloads and launches updates.</summary>
public sealed class Updater : IUpdater
{
    private readonly IWebConnectorRequestor m_webRequestor;
    private readonly ICurrentWindow m_parentWindow;
    private readonly IProcessStart m_processStart;
    private readonly ILogger m_logger;
    private readonly IWindowsInstallerProductInformation m_windowsInstallerProductInformation;
    private readonly ITemporaryFileManager m_temporaryFileManager;

    /// <summary>
    /// Local path of the downloaded full package; null when none was downloaded or a download
    /// failed.
    /// </summary>
    private string? m_msiFile;
    /// <summary>
    /// Path of the patch inside the internet cache; null when no patch was downloaded or a download
    /// failed.
    /// </summary>
    private string? m_mspCacheFile;
    /// <summary>
    /// The update from the last DownloadAsync call; LaunchInstallation reads its URLs and source
    /// path.
    /// </summary>
    private Update? m_update;
    /// <summary>
    /// Set for the duration of DownloadAsync; while it is set, a second download or a launch is
    /// rejected.
    /// </summary>
    private bool m_isBusy;

    /// <summary>Initializes a new instance of the <see cref="Updater"/> class.</summary>
    /// <param name="logger">The logger.</param>
    /// <param name="windowsInstallerProductInformation">The windows installer product information.</param>
    /// <param name="webRequestor">The HTTP requestor.</param>
    /// <param name="parentWindow">The window that owns the signature verification dialog.</param>
    /// <param name="processStart">The utility object for starting programs.</param>
    /// <param name="temporaryFileManager">The temporary file manager.</param>
    public Updater(
        ILogger logger,
        IWindowsInstallerProductInformation windowsInstallerProductInformation,
        IWebConnectorRequestor webRequestor,
        ICurrentWindow parentWindow,
        IProcessStart processStart,
        ITemporaryFileManager temporaryFileManager)
    {
        m_logger = logger;
        m_windowsInstallerProductInformation = windowsInstallerProductInformation;
        m_webRequestor = webRequestor;
        m_parentWindow = parentWindow;
        m_processStart = processStart;
        m_temporaryFileManager = temporaryFileManager;
    }

    /// <summary>
    /// Each call clears both file paths before downloading, so paths from an earlier update never
    /// mix with a new one.
    /// </summary>
    async Task IUpdater.DownloadAsync(Update update, Action progressCallback, CancellationToken cancellationToken)
    {
        ArgumentNullExceptionEx.ThrowIfNull(progressCallback, nameof(progressCallback));

        if (m_isBusy)
        {
            throw new InvalidOperationException("Download already in progress.");
        }

        m_isBusy = true;
        m_update = update;
        m_msiFile = null;
        m_mspCacheFile = null;

        m_logger.LogDebug("Downloading update.");
        try
        {
            await DownloadWorker(progressCallback, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception)
        {
            m_msiFile = null;
            m_mspCacheFile = null;
            throw;
        }
        finally
        {
            m_isBusy = false;
        }
    }

    private async Task DownloadWorker(Action progressCallback, CancellationToken cancellationToken)
    {
        if (m_update == null)
        {
            throw new InvalidOperationException("Can't launch installation before the file is downloaded.");
        }

        // The package is downloaded unless the update is patch only. It takes progress 1–70 when a
        // patch follows, otherwise 1–100.
        if (!IsPatchOnly)
        {
            try
            {
                m_msiFile = await DownloadFile(progressCallback, m_update.PackageUrl!, 1, m_update.PatchUrl != null ? 70 : 100, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                m_logger.LogWarning(ex, $"Failed to download '{m_update.PackageUrl}'");
                throw;
            }
        }

        if (m_update.PatchUrl != null)
        {
            try
            {
                // The patch takes progress 70–100 after a package, or 1–100 when it is alone, so
                // the callback climbs once over both files.
                m_mspCacheFile = await DownloadFileToCache(progressCallback, m_update.PatchUrl, m_update.PackageUrl != null ? 70 : 1, 100, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                m_logger.LogWarning(ex, $"Failed to download '{m_update.PatchUrl}'");
                throw;
            }
        }
    }

    /// <summary>
    /// Checks run in this order: an update must be recorded, no download may be running, and at
    /// least one file must exist. Returns false when signature verification fails, and true once
    /// msiexec has been started.
    /// </summary>
    bool IUpdater.LaunchInstallation()
    {
        if (m_update == null)
        {
            throw new InvalidOperationException("Can't launch installation before the file is downloaded.");
        }

        if (m_isBusy)
        {
            throw new InvalidOperationException("Can't launch installation while download is in progress.");
        }

        if (m_msiFile == null && m_mspCacheFile == null)
        {
            throw new InvalidOperationException("The update has not been downloaded.");
        }

        if (!VerifyPackage())
        {
            return false;
        }

        m_logger.LogInfo($"Starting update, IsUpdateLikelyToSucceed={m_update.IsUpdateLikelyToSucceed}.");
        // A major upgrade is only possible with a full package; a patch-only update always takes
        // the non-major path.
        LaunchInstallation(m_msiFile != null && IsMajorUpgrade(m_msiFile));
        return true;
    }

    /// <summary>
    /// Yields one certificate per embedded resource whose name contains "certificate", one digit
    /// and ".cer". The match is not anchored, so a prefix is allowed. Certificates are read lazily
    /// as the caller enumerates.
    /// </summary>
    internal static IEnumerable<X509Certificate> GetTrustedPublishers()
    {
        foreach (string certName in typeof(Updater).Assembly.GetManifestResourceNames().Where(name => Regex.IsMatch(name, @"certificate\d\.cer")))
        {
            using (var certStream = typeof(Updater).Assembly.GetManifestResourceStream(certName))
            {
                if (certStream != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        certStream.CopyTo(ms);
                        yield return new X509Certificate(ms.ToArray());
                    }
                }
            }
        }
    }

    private bool VerifyPackage()
    {
        m_logger.LogDebug("Verifying package.");
        // Package and patch: the package is verified, then the patch. Patch only: the patch is
        // verified alone. Package only: the package is verified with no second file.
        return IsPackageTrusted(m_msiFile ?? m_mspCacheFile!, m_msiFile != null ? m_mspCacheFile : null, m_parentWindow.Handle);
    }

    private bool IsPackageTrusted(string msiOrPatch, string? patch, IntPtr ownerWindow)
    {
        if (!IsFileTrusted(msiOrPatch, ownerWindow))
        {
            return false;
        }

        // A null patch means nothing more to check; otherwise the patch must pass as well.
        return patch == null || IsFileTrusted(patch, ownerWindow);
    }

    private bool IsFileTrusted(string file, IntPtr ownerWindow)
    {
        var signer = CreateFromSignedFile(file);

        foreach (var cert in GetTrustedPublishers())
        {
            // The signer is matched to an embedded publisher by public key string. The first match
            // hands the file to WinTrust, with every UI choice allowed and the parent window as
            // owner, and WinTrust's verdict is returned.
            if (cert.GetPublicKeyString() == signer.GetPublicKeyString())
            {
                var verified = WinTrust.VerifyEmbeddedSignature(file, ownerWindow, WinTrustDataUIChoice.All);
                if (!verified)
                {
                    m_logger.LogWarning("The signature of the update did not verify.");
                }

                return verified;
            }
        }

        // A signer that matches no embedded publisher raises an exception rather than returning
        // false, so LaunchInstallation throws instead of returning false.
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Installed package and update {0} does not have the same certificate.", m_update?.PackageUrl ?? m_update?.PatchUrl));
    }

    /// <summary>
    /// A failure to read the signer certificate is logged with the file name and rethrown.
    /// </summary>
    private X509Certificate CreateFromSignedFile(string filename)
    {
        try
        {
            return X509Certificate.CreateFromSignedFile(filename);
        }
        catch (System.Security.Cryptography.CryptographicException ex)
        {
            m_logger.LogError(ex, $"Failed to get signature from file {filename}. ");
            throw;
        }
    }

    /// <summary>
    /// Reads the ProductCode property from the downloaded package's database and compares it
    /// ordinally with the installed code. A different code counts as a major upgrade. A missing
    /// property yields null, which also counts as different unless the installed code is null.
    /// </summary>
    private bool IsMajorUpgrade(string msiFile)
    {
        string? productCode;
        using (WindowsInstallerDatabase db = new WindowsInstallerDatabase(msiFile, OpenMode.ReadOnly))
        {
            using (WindowsInstallerView view = db.OpenView("SELECT Value FROM Property WHERE Property='ProductCode'"))
            {
                view.Execute();
                productCode = view.FetchFirstRecord();
            }
        }

        m_logger.LogDebug($"Comparing installed product code {m_windowsInstallerProductInformation.ProductCode} with new product code {productCode}.");
        return !string.Equals(productCode, m_windowsInstallerProductInformation.ProductCode, StringComparison.Ordinal);
    }

    /// <summary>
    /// The patch is requested with ReadFromCache, and its body is read only to report progress and
    /// fill the cache. Nothing is written here; the returned path is the internet cache's file for
    /// the same URI.
    /// </summary>
    private async Task<string> DownloadFileToCache(Action progress, Uri uri, int minPercentage, int maxPercentage, CancellationToken cancellationToken)
    {
        const double sizeOfUpdate = 2.0971520e+006; // Just a guess at how big an update will be. Transfer's progress shouldn't reach 100% before the download has finished.
        // weight is the share of the 0–100 scale this file owns, for example 0.3 for the range
        // 70–100.
        var weight = (maxPercentage - minPercentage) / 100.0;
        var totalReadBytes = 0;

        using (var response = await m_webRequestor.SendRequestAsync(uri, null, XmlRequestData.GetXMsi(), SendRequestOptions.ReadFromCache, null, null, cancellationToken).ConfigureAwait(false))
        {
            using (var r = response.ResponseStream())
            {
                var buffer = new byte[2048];
                int read;
                while ((read = await r.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                {
                    totalReadBytes += read;

                    // Progress is scaled against an assumed size and pinned to maxPercentage once
                    // that size is reached. Example with min 1 and max 70 (weight 0.69): after
                    // 1,048,576 bytes the fraction is 0.5, so progress is 1 + (int)34.5 = 35. At
                    // or above the assumed size, every further chunk reports 70.
                    if (totalReadBytes < sizeOfUpdate)
                    {
                        var percentageOfBytesDone = totalReadBytes / sizeOfUpdate;
                        progress(minPercentage + (int)(percentageOfBytesDone * weight * 100));
                    }
                    else
                    {
                        progress(maxPercentage);
                    }
                }
            }

            return InternetCache.GetPathForCachedFile(uri);
        }
    }

    /// <summary>
    /// Uses the same request and progress scheme as DownloadFileToCache, but copies the body to a
    /// file named after the last URI segment inside a newly generated temporary directory, and
    /// returns that path.
    /// </summary>
    private async Task<string> DownloadFile(Action progress, Uri uri, int minPercentage, int maxPercentage, CancellationToken cancellationToken)
    {
        const double sizeOfUpdate = 2.0971520e+006;  // Just a guess at how big an update will be. Transfer's progress shouldn't reach 100% before the download has finished.
        var weight = (maxPercentage - minPercentage) / 100.0;
        var totalReadBytes = 0;
        string tempFile;
        using (var response = await m_webRequestor.SendRequestAsync(uri, null, XmlRequestData.GetXMsi(), SendRequestOptions.ReadFromCache, null, null, cancellationToken).ConfigureAwait(false))
        {
            var fileName = uri.Segments.Last();
            tempFile = GetTempFileName(fileName);

            using (var fs = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
            {
                using (var r = response.ResponseStream())
                {
                    var buffer = new byte[2048];
                    int read;
                    while ((read = await r.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                    {
                        // Checked before each chunk is written, so a cancelled download stops
                        // without writing further data.
                        cancellationToken.ThrowIfCancellationRequested();

                        totalReadBytes += read;

                        if (totalReadBytes < sizeOfUpdate)
                        {
                            var percentageOfBytesDone = totalReadBytes / sizeOfUpdate;
                            progress(minPercentage + (int)(percentageOfBytesDone * weight * 100));
                        }
                        else
                        {
                            progress(maxPercentage);
                        }

                        // Progress is reported before the chunk is written, so the callback runs
                        // ahead of the file by at most one 2048-byte buffer.
                        await fs.WriteAsync(buffer, 0, read, cancellationToken).ConfigureAwait(false);
                    }
                }
            }
        }

        return tempFile;
    }

    /// <summary>
    /// Builds one msiexec command line. Patch only uses "/update" with the cached patch. Otherwise
    /// "/i" names the package, REINSTALL=ALL REINSTALLMODE=vomus is added when the product code is
    /// unchanged, and PATCH= is added when a patch was also downloaded. Every case appends
    /// MBSOURCEURL, LAUNCHPRODUCT=1, MBAUTOUPDATE=1 and /qr for reduced UI.
    /// </summary>
    private void LaunchInstallation(bool majorUpgrade)
    {
        if (m_update == null)
        {
            throw new InvalidOperationException("Can't launch installation before the file is downloaded.");
        }

        m_logger.LogDebug($"Creating command line arguments, majorUpgrade={majorUpgrade}.");
        var arguments = new StringBuilder();
        if (IsPatchOnly)
        {
            arguments.Append("/update ").Append(QuoteArgument(m_mspCacheFile));
        }
        else
        {
            arguments.Append("/i ").Append(QuoteArgument(m_msiFile));

            if (false == majorUpgrade)
            {
                arguments.Append(" REINSTALL=ALL REINSTALLMODE=vomus");
            }

            if (m_update.PatchUrl != null)
            {
                arguments.Append(" PATCH=").Append(QuoteArgument(m_mspCacheFile));
            }
        }

        arguments.Append(" MBSOURCEURL=").Append(QuoteArgument(m_update.SourcePath));
        arguments.Append(" LAUNCHPRODUCT=1");
        arguments.Append(" MBAUTOUPDATE=1");
        arguments.Append(" /qr");
        var commandLine = arguments.ToString();

        m_logger.LogInfo($"Launching installation: msiexec.exe {commandLine}");
        m_processStart.Start("msiexec.exe", commandLine);
    }

    /// <summary>
    /// Wraps the text in double quotes and doubles any embedded quotes; null becomes an empty
    /// quoted pair. Example: a"b becomes "a""b".
    /// </summary>
    private static string QuoteArgument(object? value)
    {
        var text = value?.ToString() ?? string.Empty;
        return "\"" + text.Replace("\"", "\"\"") + "\"";
    }

    /// <summary>
    /// Combines the file name with a freshly generated temporary directory path.
    /// </summary>
    private string GetTempFileName(string fileName)
    {
        return Path.Combine(m_temporaryFileManager.GenerateTemporaryDirectoryPath(), fileName);
    }

    /// <summary>
    /// True only when the update carries a patch and no package, which is the case in which
    /// UpdateProvider drops the package URL.
    /// </summary>
    private bool IsPatchOnly =>
        m_update?.PatchUrl != null && m_update.PackageUrl == null;
}
