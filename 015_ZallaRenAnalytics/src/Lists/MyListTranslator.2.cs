/*
 * Maps between three-part list identifiers and storage paths, using the BasicLists list
 * definitions from the provider configuration. The middle part of an identifier is matched against
 * a definition's SeriesPrefix. The last part becomes a ".mbndl" file under that definition's path.
 * The reverse direction rebuilds "list:{prefix}:{file name}".
 */
#nullable enable

using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace ZallaRen.Analytics.Lists;

public sealed class MyListTranslator(IProviderConfigurationSource providerConfigurationSource, ILogger logger)
{
    private readonly IProviderConfigurationSource m_providerConfigurationSource = providerConfigurationSource;
    private readonly ILogger m_logger = logger;

    public async Task<Mri?> GetPathFromIdentifier(string name)
    {
        var config = await m_providerConfigurationSource.LoadConfiguration().ConfigureAwait(false);
        return GetPathFromIdentifier(config, name);
    }

    public Mri? GetPathFromIdentifier(IProviderConfiguration config, string name)
    {
        if (name == null)
            return null;

        // Exactly three parts are required. The first part is never checked, so any leading word
        // is accepted.
        var parts = name.Split(StringConstants.ColonSeparator);
        if (parts.Length != 3)
        {
            m_logger.LogInfo($"Invalid format list name: {name}");
            return null;
        }

        var definition = config.ListDefinitions(StorageGroup.BasicLists)
            .FirstOrDefault(v => v.SeriesPrefix == parts[1]);

        if (definition == null)
        {
            m_logger.LogInfo($"Could not find storage location '{parts[1]}'");
            return null;
        }

        // For the parts x, abc and foo, the path is the abc definition's path combined with
        // "foo.mbndl".
        return definition.Path.Combine(parts[2] + ".mbndl");
    }

    public async Task<string> GetIdentifierFromPath(Mri path)
    {
        var config = await m_providerConfigurationSource.LoadConfiguration().ConfigureAwait(false);
        // Takes the first definition whose path is the given path or one of its parents.
        var prefix = config.ListDefinitions(StorageGroup.BasicLists)
            .FirstOrDefault(v => v.Path.IsParentOfOrSame(path))?.SeriesPrefix;

        // When no prefix is found, the error is only logged. The identifier is still returned with
        // an empty prefix, as in "list::foo".
        if (prefix == null)
        {
            m_logger.LogError($"Could not find prefix for path: {path}");
        }

        // The file name is lowercased, so a path with uppercase letters does not give back the
        // same identifier.
        return $"list:{prefix}:{path.FileNameWithoutExtension.ToLowerInvariant()}";
    }
}
