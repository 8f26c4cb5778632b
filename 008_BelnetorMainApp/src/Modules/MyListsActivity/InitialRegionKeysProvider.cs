/*
 * Supplies curated region keys read from a configuration XML file. The download runs lazily on the
 * first read of Items.Value, and every later reader shares the resulting task, including its
 * outcome.
 */
using ZallaRen;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Logging;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common.Logging;

namespace Belnetor.MainApp.Modules.MyListsActivity
{
    public sealed class InitialRegionKeysProvider
    {
        private const string FileId = "/client/config/CuratedRegionKeys.xml";

        public InitialRegionKeysProvider(IFileLoader fileLoader, ILogger logger)
        {
            Items = new Lazy<Task<IReadOnlyList<string>>>(async () =>
            {
                const string exceptionString = "Failed to download curated region keys";
                var xDocument = (await fileLoader.DownloadXmlFileAsync(FileId, CachePreference.DownloadIfExpired, "config.general").ConfigureAwait(false)).Result(exceptionString);

                // A missing root raises a DownloadException with the same message used for the
                // download result. Each child of the RegionKeys element in the curated namespace
                // contributes its text value as one key.
                var strings = (xDocument.Root ?? throw new DownloadException(exceptionString))
                        .Element(XmlNamespace + "RegionKeys")
                        .Elements()
                        .Select(e => (string)e).AsReadOnlyList();

                // A null list is logged as an unexpected format and replaced by an empty array, so
                // callers receive a list rather than null.
                if (strings != null)
                {
                    return strings;
                }

                logger.LogError("Unexpected format of curated region list.");
                return Array.Empty<string>();
            });
        }

        public Lazy<Task<IReadOnlyList<string>>> Items { get; }

        /// <summary>
        /// The RegionKeys element must be in this namespace, or the lookup above does not match it.
        /// </summary>
        private static readonly XNamespace XmlNamespace = "http://schemas.garderen.eu/2021/configuration/curatedregionkeys";
    }
}
