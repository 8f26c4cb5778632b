/*
 * Sends series edit requests to a web API host given by the provider's config. Deletion builds a
 * GET URL to the removeseries endpoint, applies the shared request configuration, and reports a
 * 404 as a DownloadException. Saving serializes the series to JSON and posts it to the
 * createseries endpoint. The query string depends on the replace and timestamp arguments, and the
 * result is the DateTime the server returns. Both paths log failures and rethrow them.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;

namespace ZallaRen.Providers.WebAPI
{
    public sealed partial class WebApiSeriesProvider : BrowseProviderBase, IStorageLocation, IEditSeriesProvider
    {
        private enum FetchKey
        {
            Head,
            Revision,
            ErrorNoRevisionHistory
        }

        async private Task DeleteLazyLoaded(string name)
        {
            // The logging scope stays open until the method returns, so every log entry below,
            // including the error one in the catch, falls inside it.
            using var _ = BeginProviderLogging();
            try
            {
                // A null config throws here, so the catch block logs it as a failed delete before
                // rethrowing.
                if (Config == null)
                {
                    throw new InvalidOperationException("Host path is null");
                }

                var config = Config.Value;
                // The name is escaped for the query, so "a b&c" is sent as "a%20b%26c".
                var uri = new Uri(config.HostPath + @"/removeseries?n=" + Uri.EscapeDataString(name));

                Logger.LogDebug($"Web API call: '{uri}'");

                var httpClient = CreateHttpClient();
                var request = new HttpRequestMessage(HttpMethod.Get, uri);
                await ConfigureRequest(Config.Value, request).ConfigureAwait(false);

                var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                Logger.LogDebug($"Web API response: {response.StatusCode} '{response.ReasonPhrase}' q='{uri}'");

                // A 404 is checked before EnsureSuccessStatusCode, so callers can tell a missing
                // series apart from other HTTP failures.
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new DownloadException("Not found");
                }

                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, $"Delete series failed '{name}'.");
                throw;
            }
        }

        async public Task<DateTime> SaveSeriesAsync(Series series, bool forceReplace, DateTime? lastModified)
        {
            using var _ = BeginProviderLogging();
            try
            {
                var content = new StringContent(await MakeWebApiSeriesFromSeries(series).ConfigureAwait(false), Encoding.UTF8, "application/json");

                string subpath;

                // forceReplace takes precedence, and lastModified is ignored when it is set.
                if (forceReplace)
                {
                    subpath = "/createseries?forceReplace=true";
                }
                else if (lastModified.HasValue)
                {
                    // Unspecified mode writes the timestamp without any time zone offset.
                    subpath = "/createseries?lastModified=" + XmlConvert.ToString(lastModified.Value, XmlDateTimeSerializationMode.Unspecified);
                }
                else
                {
                    subpath = "/createseries";
                }

                // The empty lambda adds no extra request setup.
                var result = await PostRequestAndDeserializeResult<DateTime>(subpath, content, r => { }, CancellationToken.None).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex) when (!(ex is EditSeriesConflictException))
            {
                // The catch filter lets EditSeriesConflictException propagate without this error
                // log.
                Logger.LogError(ex, $"Save series failed '{series.Name}'");
                throw;
            }
        }
    }
}
