/*
 * Turns the configuration file fetched by the file loader into an ActionGroupCollection. It asks
 * the loader for a fresh copy only when the cached one has expired.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication;

namespace ZallaRen.Browse.Actions
{
    /// <summary>
    /// Downloads the action groups that the templates are offered under (client/config/ActionGroups.xml:
    /// ActionGroup elements with their Id and DescriptionAsDataSource), in document order.
    /// </summary>
    public sealed class ActionGroupsLoader : IActionGroupsLoader
    {
        public const string ActionGroupsFileId = "client/config/ActionGroups.xml";

        private readonly IFileLoader m_fileLoader;

        public ActionGroupsLoader(IFileLoader fileLoader)
        {
            m_fileLoader = fileLoader;
        }

        public async Task<ActionGroupCollection> DownloadGroups()
        {
            // Result unwraps the download outcome and carries the given message for the failure
            // case. ConfigureAwait(false) lets the parsing below continue off the caller's
            // context.
            var document = (await m_fileLoader.DownloadXmlFileAsync(ActionGroupsFileId, CachePreference.DownloadIfExpired, "config.general", CancellationToken.None).ConfigureAwait(false))
                .Result("The action groups could not be loaded.");
            var groups = new ActionGroupCollection();
            // The document is expected to have a root, and only its direct ActionGroup children
            // are read.
            foreach (var group in document.Root!.Elements("ActionGroup"))
            {
                // A missing DescriptionAsDataSource becomes an empty string, while a missing Id
                // casts to null.
                groups.Add(new ActionGroup((string)group.Attribute("Id")!, (string?)group.Attribute("DescriptionAsDataSource") ?? string.Empty));
            }

            return groups;
        }
    }
}
