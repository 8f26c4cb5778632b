/*
 * Downloads an update's full package, its patch, or both, checks their signatures against
 * certificates embedded in the assembly, and starts msiexec to install them. DownloadAsync must
 * finish before LaunchInstallation: it records the update and fills m_msiFile and m_mspCacheFile,
 * which LaunchInstallation then verifies and turns into a command line. The full package is
 * written to a temporary file, while the patch is only read through the web connector and then
 * located by its cached path. m_isBusy rejects a second download, and any launch, while a download
 * runs.
 */
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Download;
using ZallaRen.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Updater.
    /// </summary>
    /// <seealso cref="ZallaRen.Analytics.AutomaticUpdates.IUpdater" />
    public sealed class Updater : IUpdater
    {
        private readonly IWebConnectorRequestor m_webRequestor;
        private readonly ICurrentWindow m_parentWindow;
        private readonly IProcessStart m_processStart;
        private readonly ILogger m_logger;
        private readonly IWindowsInstallerProductInformation m_windowsInstallerProductInformation;
        private readonly ITemporaryFileManager m_temporaryFileManager;
        /// <summary>
        /// Local path of the downloaded full package, or null when the update has none, its
        /// download failed, or a new download has started.
        /// </summary>
        private string m_msiFile;
        /// <summary>
        /// Path of the patch in the internet cache; at least one of the two paths must be set
        /// before LaunchInstallation goes on to verification.
        /// </summary>
        private string m_mspCacheFile;
        private Update m_update;
        /// <summary>
        /// Set only while DownloadAsync runs; its finally block clears it even when the download
        /// throws or is cancelled.
        /// </summary>
        private bool m_isBusy;

        /// <summary>
        /// Initializes a new instance of the <see cref="Updater"/> class.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <param name="windowsInstallerProductInformation">Windows installer product information.</param>
        /// <param name="webRequestor">Web requestor.</param>
        /// <param name="parentWindow">Parent window.</param>
        /// <param name="processStart">Process start.</param>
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
        /// Downloads all.
        /// </summary>
        /// <param name="update">Update.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="progressCallback">Progress callback.</param>
        /// <returns>Task.</returns>
        /// <exception cref="ArgumentNullException">progressCallback</exception>
        /// <exception cref="InvalidOperationException">Download already in progress.</exception>
        async Task IUpdater.DownloadAsync(Update update, Action<int> progressCallback, CancellationToken cancellationToken)
        {
            ArgumentNullExceptionEx.ThrowIfNull(progressCallback, nameof(progressCallback));

            // Checked before any state changes, so a rejected second call leaves the running
            // download's update and paths untouched.
            if (m_isBusy)
            {
                throw new InvalidOperationException("Download already in progress.");
            }

            m_isBusy = true;
            m_update = update;
            // Both paths are cleared before downloading so files from an earlier update can never
            // be installed together with this one.
            m_msiFile = null;
            m_mspCacheFile = null;

            m_logger.LogDebug("Downloading update.");
            try
            {
                await DownloadWorker(progressCallback, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Clearing the paths on any failure, cancellation included, makes a later
                // LaunchInstallation throw "not downloaded" instead of installing a partial set;
                // m_update stays set.
                m_msiFile = null;
                m_mspCacheFile = null;
                throw;
            }
            finally
            {
                m_isBusy = false;
            }
        }

        /// <summary>
        /// Launches the installation.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">
        /// Can't launch installation before the file is downloaded.
        /// or
        /// Can't launch installation while download is in progress.
        /// or
        /// The update has not been downloaded.
        /// </exception>
        bool IUpdater.LaunchInstallation()
        {
            // The checks run in this order, so a call before any download reports a missing update
            // even though the paths are also null.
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

            // A signature that fails WinTrust verification returns false; a file signed with a key
            // not in AcceptableCertificates, or not signed at all, throws instead.
            if (!VerifyPackage())
            {
                return false;
            }

            m_logger.LogInfo($"Starting update, {nameof(m_update.IsUpdateLikelyToSucceed)}={m_update.IsUpdateLikelyToSucceed}.");

            // Only a full package can be a major upgrade; for a patch-only update false is passed,
            // and the private LaunchInstallation does not use the flag in that case.
            LaunchInstallation(m_msiFile != null && IsMajorUpgrade(m_msiFile));

            return true;
        }

        private async Task DownloadWorker(Action<int> progressCallback, CancellationToken cancellationToken)
        {
            if (m_update == null)
            {
                throw new InvalidOperationException("Can't launch installation before the file is downloaded.");
            }

            // Progress is split between the files: with both URLs the package reports 1 to 70 and
            // the patch 70 to 100; with only one URL it spans 1 to 100. With neither URL nothing
            // is downloaded and LaunchInstallation later throws.
            if (!IsPatchOnly)
            {
                try
                {
                    m_msiFile = await DownloadFile(
                            progressCallback,
                            m_update.PackageUrl,
                            minPercentage: 1,
                            maxPercentage: m_update.PatchUrl != null ? 70 : 100,
                            cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    // Logged with the URL and rethrown, so DownloadAsync clears the paths and the
                    // caller sees the original exception; a failed package means the patch is
                    // never requested.
                    m_logger.LogWarning(exception, $"Failed to download '{m_update.PackageUrl}'");
                    throw;
                }
            }

            if (m_update.PatchUrl != null)
            {
                try
                {
                    m_mspCacheFile = await DownloadFileToCache(
                            progressCallback,
                            m_update.PatchUrl,
                            minPercentage: m_update.PackageUrl != null ? 70 : 1,
                            maxPercentage: 100,
                            cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    m_logger.LogWarning(exception, $"Failed to download '{m_update.PatchUrl}'");
                    throw;
                }
            }
        }

        private bool VerifyPackage()
        {
            m_logger.LogDebug("Verifying package.");

            // With both files the package is checked first, then the patch; for a patch-only
            // update m_msiFile is null, so the patch becomes the first argument and the second is
            // null.
            return IsPackageTrusted(m_msiFile ?? m_mspCacheFile, m_msiFile != null ? m_mspCacheFile : null, m_parentWindow.Handle);
        }

        private bool IsPackageTrusted(string msiOrPatch, string patch, IntPtr ownerWindow)
        {
            if (!IsSignedFileTrusted(msiOrPatch, ownerWindow))
            {
                return false;
            }

            // Both files must pass; a null patch counts as passing.
            return patch == null || IsSignedFileTrusted(patch, ownerWindow);
        }

        private bool IsSignedFileTrusted(string file, IntPtr ownerWindow)
        {
            // Only public keys are compared, so any signing certificate carrying the same key as
            // an embedded one is accepted at this step.
            X509Certificate certificate = CreateFromSignedFile(file);

            foreach (X509Certificate acceptableCertificate in AcceptableCertificates)
            {
                if (acceptableCertificate.GetPublicKeyString() == certificate.GetPublicKeyString())
                {
                    // A key match alone is not enough: WinTrust verifies the embedded signature,
                    // with UI choice All and the parent window as owner of any dialog. Only the
                    // first matching embedded certificate is used.
                    bool result = WinTrust.VerifyEmbeddedSignature(file, ownerWindow, WinTrustDataUIChoice.All);
                    if (!result)
                    {
                        m_logger.LogWarning("The signature of the update did not verify.");
                    }

                    return result;
                }
            }

            // Reached when no embedded certificate has the signer's key, including when the
            // assembly holds no matching resources; the message names the package URL, or the
            // patch URL when there is no package.
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Installed package and update {0} does not have the same certificate.", m_update?.PackageUrl ?? m_update?.PatchUrl));
        }

        private X509Certificate CreateFromSignedFile(string filename)
        {
            try
            {
                return X509Certificate.CreateFromSignedFile(filename);
            }
            catch (System.Security.Cryptography.CryptographicException cre)
            {
                m_logger.LogError(cre, $"Failed to get signature from file {filename}. ");
                // Rethrown after logging, so an unsigned or unreadable file aborts
                // LaunchInstallation with this CryptographicException.
                throw;
            }
        }

        private bool IsMajorUpgrade(string msiFile)
        {
            string msiProductCode;

            // Opens the downloaded package read-only and reads its ProductCode property. A code
            // that differs from the installed one, compared ordinally and case-sensitively, counts
            // as a major upgrade; a package without a ProductCode row yields null and so also
            // counts as one.
            using (WindowsInstallerDatabase db = new WindowsInstallerDatabase(msiFile, OpenMode.ReadOnly))
            {
                using (WindowsInstallerView view = db.OpenView("SELECT Value FROM Property WHERE Property='ProductCode'"))
                {
                    view.Execute();
                    msiProductCode = view.FetchFirstRecord();

                    m_logger.LogDebug($"Comparing installed product code {m_windowsInstallerProductInformation.ProductCode} with new product code {msiProductCode}.");

                    return !string.Equals(msiProductCode, m_windowsInstallerProductInformation.ProductCode, StringComparison.Ordinal);
                }
            }
        }

        /// <summary>
        /// Download file to cache.
        /// </summary>
        /// <param name="progress">Progress.</param>
        /// <param name="uri">The URI.</param>
        /// <param name="minPercentage">The minimum percentage.</param>
        /// <param name="maxPercentage">The maximum percentage.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="OperationCanceledException">Download Cancelled.</exception>
        private async Task<string> DownloadFileToCache(Action<int> progress, Uri uri, int minPercentage, int maxPercentage, CancellationToken cancellationToken)
        {
            // Maps bytes read onto minPercentage..maxPercentage. With 70 and 100 the weight is
            // 0.3; after 1048576 of the 2097152 bytes the fraction is 0.5 and the report is
            // (int)(70 + 0.5 * 0.3 * 100) = 85. From 2097152 bytes on, maxPercentage is reported
            // on every read.
            double weight = (maxPercentage - minPercentage) / 100.0;
            int totalReadBytes = 0;
            const int expectedBytes = 2097152;

            using (IWebConnectorResponse response =
                         await m_webRequestor.SendRequestAsync(
                                     uri,
                                     null,
                                     XmlRequestData.GetXMsi(),
                                     SendRequestOptions.None,
                                     null,
                                     null,
                                     cancellationToken)
                             .ConfigureAwait(false))
            {
                using (Stream stream = response.ResponseStream())
                {
                    byte[] buffer = new byte[2048];
                    int bytesRead;

                    // The data is read only to drive the transfer; each chunk is dropped, and the
                    // cached copy is found afterwards by URI.
                    while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                    {
                        totalReadBytes += bytesRead;
                        if (totalReadBytes < expectedBytes)
                        {
                            double fraction = (double)totalReadBytes / expectedBytes;
                            progress((int)(minPercentage + ((fraction * weight) * 100)));
                        }
                        else
                        {
                            progress(maxPercentage);
                        }

                        // No Write here because it is the WebConnector that writes to the cache
                    }
                }
            }

            // Looks up the cached copy by the same URI that was requested.
            return InternetCache.GetPathForCachedFile(uri);
        }

        private async Task<string> DownloadFile(Action<int> progress, Uri uri, int minPercentage, int maxPercentage, CancellationToken cancellationToken)
        {
            // Same progress formula as DownloadFileToCache; with 1 and 70 the weight is 0.69, so
            // 1048576 bytes report (int)(1 + 0.5 * 0.69 * 100) = 35.
            double weight = (maxPercentage - minPercentage) / 100.0;
            int totalReadBytes = 0;
            const int expectedBytes = 2097152;
            using (IWebConnectorResponse response =
                       await m_webRequestor.SendRequestAsync(
                               uri,
                               null,
                               XmlRequestData.GetXMsi(),
                               SendRequestOptions.None,
                               null,
                               null,
                               cancellationToken)
                           .ConfigureAwait(false))
            {
                // The file keeps the URI's last path segment as its name, inside a directory path
                // generated by the temporary file manager.
                string tempFileName = uri.Segments.Last();
                string tempFile = GetTempFileName(tempFileName);

                // FileMode.Create overwrites any file already at that path.
                using (FileStream fileStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
                {
                    using (Stream stream = response.ResponseStream())
                    {
                        byte[] buffer = new byte[2048];
                        int bytesRead;

                        while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                        {
                            // Checked on each chunk besides the token passed to ReadAsync and
                            // WriteAsync, so cancellation stops the copy between chunks.
                            cancellationToken.ThrowIfCancellationRequested();

                            totalReadBytes += bytesRead;
                            if (totalReadBytes < expectedBytes)
                            {
                                double fraction = (double)totalReadBytes / expectedBytes;
                                progress((int)(minPercentage + ((fraction * weight) * 100)));
                            }
                            else
                            {
                                progress(maxPercentage);
                            }

                            // Progress is reported before the chunk is written, so the last report
                            // can come before the final write.
                            await fileStream.WriteAsync(buffer, 0, bytesRead, cancellationToken).ConfigureAwait(false);
                        }
                    }
                }

                return tempFile;
            }
        }

        #pragma warning disable CA1031
        #pragma warning disable CA1822 // Mark members as static
        private void LaunchInstallation(bool majorUpgrade)
        {
            if (m_update == null)
            {
                throw new InvalidOperationException("Can't launch installation before the file is downloaded.");
            }

            m_logger.LogDebug($"Creating command line arguments, {nameof(majorUpgrade)}={majorUpgrade}.");

            StringBuilder arguments = new StringBuilder();
            // Patch-only updates use "/update" to apply the cached patch to the installed product.
            // Otherwise "/i" installs the package; when it is not a major upgrade, REINSTALL=ALL
            // REINSTALLMODE=vomus reinstalls every feature over the existing product, and a
            // downloaded patch is applied in the same run through PATCH, e.g. /i "pkg.msi"
            // REINSTALL=ALL REINSTALLMODE=vomus PATCH="fix.msp".
            if (IsPatchOnly)
            {
                arguments.Append("/update ").Append(QuoteArgument(m_mspCacheFile));
            }
            else
            {
                arguments.Append("/i ").Append(QuoteArgument(m_msiFile));
                if (!majorUpgrade)
                {
                    arguments.Append(" REINSTALL=ALL REINSTALLMODE=vomus");
                }

                if (m_mspCacheFile != null)
                {
                    arguments.Append(" PATCH=").Append(QuoteArgument(m_mspCacheFile));
                }
            }

            // These properties are added for every kind of update; /qr runs the installer with
            // reduced UI.
            arguments.Append(" MBSOURCEURL=").Append(QuoteArgument(m_update.SourcePath));

            arguments.Append(" LAUNCHPRODUCT=1");
            arguments.Append(" MBAUTOUPDATE=1");
            arguments.Append(" /qr");

            string argumentsString = arguments.ToString();
            m_logger.LogInfo($"Launching installation: msiexec.exe {argumentsString}");
            // The process is started and not awaited, so the true returned by
            // IUpdater.LaunchInstallation only reflects the signature checks.
            m_processStart.Start("msiexec.exe", argumentsString);
        }
        #pragma warning restore CA1822 // Mark members as static
        #pragma warning restore CA1031

        private static string QuoteArgument(object value)
        {
            // Wraps the value in double quotes and doubles each embedded quote, so a"b becomes
            // "a""b".
            return "\"" + Convert.ToString(value, CultureInfo.InvariantCulture)?.Replace("\"", "\"\"") + "\"";
        }

        private string GetTempFileName(string fileName)
        {
            return Path.Combine(m_temporaryFileManager.GenerateTemporaryDirectoryPath(), fileName);
        }

        /// <summary>
        /// True only with a patch URL and no package URL; an update with both is installed as a
        /// full package plus patch.
        /// </summary>
        private bool IsPatchOnly => m_update?.PatchUrl != null && m_update.PackageUrl == null;
        
        /// <summary>
        /// Certificates embedded as assembly resources whose names contain "certificate", one digit
        /// and ".cer"; the pattern is not anchored. The sequence is lazy, so each enumeration
        /// rereads the resources, and a resource whose stream is null is skipped.
        /// </summary>
        internal static IEnumerable<X509Certificate> AcceptableCertificates
        {
            get
            {
                foreach (string resourceName in typeof(Updater).Assembly.GetManifestResourceNames().Where(name => Regex.IsMatch(name, @"certificate\d\.cer")))
                {
                    using (Stream stream = typeof(Updater).Assembly.GetManifestResourceStream(resourceName))
                    {
                        if (stream is not null)
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                stream.CopyTo(memoryStream);
                                yield return new X509Certificate(memoryStream.ToArray());
                            }
                        }
                    }
                }
            }
        }
    }
}
