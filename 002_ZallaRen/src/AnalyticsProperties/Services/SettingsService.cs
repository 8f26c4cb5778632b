using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.ClientContract.Settings;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Download;

namespace ZallaRen.AnalyticsProperties.Services
{
    /// <summary>
    /// Stores settings on a remote host.
    /// </summary>
    public class SettingsService : ISignalRSettingsService, ISettingsService
    {
        private readonly IWebConnector webConnector;
        private readonly ILogger logger;
        /// <summary>
        /// Each key maps to SettingsPath + key + ".jconfig", e.g. "grid" gives
        /// "/private/filestore/web/grid.jconfig". The whole path is escaped, so "/" is sent as
        /// "%2F".
        /// </summary>
        private const string SettingsPath = "/private/filestore/web/";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsService"/> class.
        /// </summary>
        /// <param name="webConnector">The web connector used to communicate with the remote host.</param>
        /// <param name="logger">The error log.</param>
        public SettingsService(IWebConnector webConnector, ILogger logger)
        {
            this.webConnector = webConnector;
            this.logger = logger;
        }

        /// <summary>
        /// Loads static settings async.
        /// </summary>
        /// <param name="key">The key used for lookup.</param>
        /// <returns>The stored settings. <c>Null</c> if not found.</returns>
        public async Task<SettingsContainer> Load(string key)
        {
            // NotFound returns null without logging. Other server errors and connection failures
            // are logged and also return null, so callers cannot tell a missing entry from a
            // failed load.
            try
            {
                return await webConnector.DownloadJsonAsync<SettingsContainer>(
                    "ClientsFile?a=get&path=" + Uri.EscapeDataString(SettingsPath + key + ".jconfig"),
                    JsonRequestData.Get(ReadOnlyCalculationResultContext.Default.Options, null)).ConfigureAwait(false);
            }
            catch (WebConnectorException ce)
            {
                if (ce.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                logger.LogError(ce, "Failed to load settings.");
                return null;
            }
            catch (DownloadException de)
            {
                logger.LogError(de, "Failed to connect to server.");
                return null;
            }
        }

        /// <summary>
        /// Clears the settings stored under the specified <paramref name="key"/> async.
        /// </summary>
        /// <param name="key">The key to clear.</param>
        /// <returns>A task.</returns>
        public async Task Clear(string key)
        {
            // A null key concatenates as empty, giving a path ending in "/.jconfig". Failures are
            // logged and not rethrown.
            var url = string.Format(CultureInfo.InvariantCulture, "ClientsFile?a=del&path={0}", Uri.EscapeDataString(SettingsPath + key + ".jconfig"));
            try
            {
                await webConnector.CallWithoutResponse(url, JsonRequestData.Get((WebRequestContext)null)).ConfigureAwait(false);
            }
            catch (WebConnectorException ce)
            {
                logger.LogError(ce, "Failed to store settings.");
            }
            catch (DownloadException de)
            {
                logger.LogError(de, "Failed to connect to server.");
            }
        }

        /// <summary>
        /// Clears all settings async.
        /// </summary>
        /// <returns>A task.</returns>
        public async Task ClearAll()
        {
            // Deletes the settings folder path itself, with no ".jconfig" suffix.
            var url = string.Format(CultureInfo.InvariantCulture, "ClientsFile?a=del&path={0}", Uri.EscapeDataString(SettingsPath));
            try
            {
                await webConnector.CallWithoutResponse(url, XmlRequestData.Get(null)).ConfigureAwait(false);
            }
            catch (WebConnectorException ce)
            {
                logger.LogError(ce, "Failed to clear all settings.");
            }
            catch (DownloadException de)
            {
                logger.LogError(de, "Failed to connect to server.");
            }
        }

        /// <summary>
        /// Stores static settings async.
        /// </summary>
        /// <param name="key">The key used for storing.</param>
        /// <param name="value">The value to store.</param>
        /// <returns>A task.</returns>
        public async Task Store(string key, SettingsContainer value)
        {
            // Failures are logged and swallowed, so the returned task completes normally even when
            // nothing was stored.
            var url = string.Format(
                CultureInfo.InvariantCulture,
                "ClientsFile?a=put&path={0}&autocreate=1",
                Uri.EscapeDataString(SettingsPath + key + ".jconfig"));
            try
            {
                await webConnector.CallWithoutResponse(url, JsonRequestData.Post(value, ReadOnlyCalculationResultContext.Default.Options))
                    .ConfigureAwait(false);
            }
            catch (WebConnectorException ce)
            {
                logger.LogError(ce, "Failed to store settings.");
            }
            catch (DownloadException de)
            {
                logger.LogError(de, "Failed to connect to server.");
            }
        }

        /// <summary>
        /// Stores static settings async.
        /// </summary>
        /// <param name="key">The key used for storing.</param>
        /// <param name="value">The value to store.</param>
        /// <returns>A task.</returns>
        public Task Store(string key, ClientContractSettings value)
        {
            // Wraps the contract settings in a SettingsContainer so they go through the same
            // storage path.
            return Store(key, new SettingsContainer(value));
        }
        
        /// <summary>
        /// Loads static settings async.
        /// </summary>
        /// <typeparam name="T">Type of client contract.</typeparam>
        /// <param name="key">The key used for lookup.</param>
        /// <returns>The stored settings. <c>Null</c> if not found.</returns>
        public async Task<T> Load<T>(string key) where T : ClientContractSettings
        {
            // Null when the entry is missing, loading failed, or the stored value is not a T.
            var value = await Load(key).ConfigureAwait(false);
            return value?.Settings as T;
        }
    }
}
