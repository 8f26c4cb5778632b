using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Communication;

namespace ZallaRen.FileStorage.Remote
{
    /// <summary>
    /// The directories of the server's file store, from the file repository configuration that the
    /// published assets embed as well: one Directory element per directory, with its Path, Group
    /// (a StorageGroup name), SeriesPrefix, Description and AlwaysShowSeriesRelations.
    /// </summary>
    public sealed class ProviderConfigurationSource : IProviderConfigurationSource
    {
        public const string ConfigurationFile = "/client/config/FileRepositoryConfiguration.xml";

        private readonly IFileLoader m_fileLoader;

        public ProviderConfigurationSource(IFileLoader fileLoader)
        {
            m_fileLoader = fileLoader;
        }

        public async Task<IProviderConfiguration> LoadConfiguration()
        {
            var document = (await m_fileLoader.DownloadXmlFileAsync(ConfigurationFile, CachePreference.DownloadIfExpired, "config.general").ConfigureAwait(false))
                .Result("Failed to load the file repository configuration.");
            return new ProviderConfiguration(document.Root.Elements("Directory").Select(e => new DirectoryDefinition(
                new Mri((string)e.Attribute("Path")),
                Enum.Parse<StorageGroup>((string)e.Attribute("Group")),
                (string)e.Attribute("SeriesPrefix"),
                (string)e.Attribute("Description"),
                (bool?)e.Attribute("AlwaysShowSeriesRelations") ?? false)).ToList());
        }

        private sealed class ProviderConfiguration : IProviderConfiguration
        {
            private readonly IReadOnlyList<DirectoryDefinition> m_definitions;

            public ProviderConfiguration(IReadOnlyList<DirectoryDefinition> definitions)
            {
                m_definitions = definitions;
            }

            public IReadOnlyCollection<DirectoryDefinition> ListDefinitions(StorageGroup group) => m_definitions.Where(d => d.Group == group).ToList();

            /// <summary>
            /// The deepest definition that holds the path; null when none does.
            /// </summary>
            public DirectoryDefinition DefinitionFromPath(Mri path) =>
                m_definitions.Where(d => d.Path.IsParentOfOrSame(path)).MaxBy(d => d.Path.EscapedSegmentNames.Count);

            /// <summary>
            /// The host of the definition whose server path the relative path lies under.
            /// </summary>
            public string HostFromRelativePath(string relativePath)
            {
                var serverPath = "/" + relativePath.TrimStart('/');
                return m_definitions.Where(d => serverPath.StartsWith(d.Path.ServerPath, StringComparison.OrdinalIgnoreCase))
                    .MaxBy(d => d.Path.ServerPath.Length)?.Path.Host;
            }
        }
    }
}
