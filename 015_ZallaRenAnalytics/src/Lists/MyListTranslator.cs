/*
 * Converts list identifiers to storage paths and back, using the Lists group definitions from the
 * provider configuration. For an identifier, the middle part picks a definition by SeriesPrefix
 * and the last part becomes a ".mbndl" file under that definition's path. For a path, the prefix
 * comes from the first definition whose path contains it, and the lowercased file name is
 * appended. Each async overload loads the configuration again on every call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace ZallaRen.Analytics.Lists
{
    public sealed class MyListTranslator
    {
        private readonly IProviderConfigurationSource m_providerConfigurationSource;
        private readonly ILogger m_logger;

        public MyListTranslator(IProviderConfigurationSource providerConfigurationSource, ILogger logger)
        {
            m_providerConfigurationSource = providerConfigurationSource;
            m_logger = logger;
        }

        public async Task<Mri> GetPathFromIdentifier(string name)
        {
            IProviderConfiguration config = await m_providerConfigurationSource.LoadConfiguration().ConfigureAwait(false);
            return GetPathFromIdentifier(config, name);
        }

        public Mri GetPathFromIdentifier(IProviderConfiguration config, string name)
        {
            // Null input, a wrong part count and an unknown prefix all return null, so callers
            // must check the result.
            if (name == null)
            {
                return null;
            }

            // The first part is never checked. Only the part count, the prefix and the name are
            // used.
            string[] parts = name.Split(StringConstants.ColonSeparator);
            if (parts.Length != 3)
            {
                m_logger.LogInfo($"Invalid format list name: {name}");
                return null;
            }

            // The first definition whose SeriesPrefix exactly equals the middle part wins, so
            // duplicate prefixes resolve to the earlier entry.
            var directoryDefinition = config.ListDefinitions(StorageGroup.Lists).FirstOrDefault(v => v.SeriesPrefix == parts[1]);
            if (directoryDefinition == null)
            {
                m_logger.LogInfo($"Could not find storage location '{parts[1]}'");
                return null;
            }

            return directoryDefinition.Path.Combine(parts[2] + ".mbndl");
        }

        public async Task<string> GetIdentifierFromPath(Mri path)
        {
            IProviderConfiguration config = await m_providerConfigurationSource.LoadConfiguration().ConfigureAwait(false);
            // The first definition that is the same as the path, or a parent of it, supplies the
            // prefix.
            string prefix = config.ListDefinitions(StorageGroup.Lists).FirstOrDefault(v => v.Path.IsParentOfOrSame(path))?.SeriesPrefix;
            if (prefix == null)
            {
                // Execution continues after the log. The null prefix concatenates as empty, giving
                // an identifier like "list::name".
                m_logger.LogError($"Could not find prefix for path: {path}");
            }

            // The extension is dropped and the name lowercased, so a file named "Foo.mbndl" yields
            // the name "foo".
            return "list:" + prefix + ":" + path.FileNameWithoutExtension.ToLowerInvariant();
        }
    }
}
