using System.Collections.Generic;using ZallaRen.Analytics.Providers.Macro;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage;

#nullable enable

namespace ZallaRen.Analytics.Providers.Macro;

public sealed class MacroProvider : IMacroProvider
{
    private readonly IStorageRepository m_storageRepository;
    private readonly IEntityCatalog m_entityCatalog;
    /// <summary>
    /// Only entry points with exactly this suffix are offered as macros; other entry points in the
    /// same file are dropped.
    /// </summary>
    private const string ValidEntryPointSuffix = "(System.EntityTypes.TimeSeries)";

    public MacroProvider(IStorageRepository storageRepository, IEntityCatalog entityCatalog)
    {
        m_storageRepository = storageRepository;
        m_entityCatalog = entityCatalog;
    }

    /// <summary>
    /// Lists all macro groups available.
    /// </summary>
    /// <returns></returns>
    public async Task<IReadOnlyList<string>> ListGroups()
    {
        // Groups that are null or empty are dropped, then duplicates are removed and the rest
        // sorted with the default string ordering.
        return (await ListMetadata(CancellationToken.None).ConfigureAwait(false)).Select(t => t.MacroFileMeta.Group).Where(s => !string.IsNullOrEmpty(s)).Distinct().OrderBy(x => x).ToList();
    }


    /// <summary>
    /// List macros that match at least one of the entities' attributes.
    /// </summary>
    /// <remarks>Currently, this API is used in Belnetor Excel to support auto-complete for "Calculate using" functionality.</remarks>
    /// <param name="entities">A list of entities</param>
    /// <returns>A list of matching macros, each with the entities it does not match</returns>
    public async Task<IReadOnlyList<(MacroDefinition, IReadOnlyList<IEntity>)>> ListMacrosMatchingAll(IReadOnlyCollection<IEntity> entities)
    {
        var macroList = await ListMetadata(CancellationToken.None).ConfigureAwait(false);
        var result = new List<(MacroDefinition,  IReadOnlyList<IEntity>)>();
        
        foreach (var (metadata, comment) in macroList)
        {
            if (!IsValidWithMetaMatcher(metadata))
                continue;

            var metaMatcher = LoadMetaMatcher(metadata.MetaMatcher);
            var matches = await Task.WhenAll(
                entities
                    .Select(e => metaMatcher.DoMetaAttributesMatchAsync(e.MetaAttributes, m_entityCatalog))
            ).ConfigureAwait(false);
            // A macro is kept when at least one entity matches; if none match, it is skipped.
            if (!matches.None(t => t))
            {
                // Results from Task.WhenAll keep the order of entities, so Zip pairs each result
                // with its entity. With results [true, false, true] for entities A, B, C, the list
                // holds only B.
                var nonMatchedEntities = matches.All(t => t) ? new List<IEntity>() : matches
                    .Zip(entities, (t, e) => (t, e))
                    .Where(t => !t.t)
                    .Select(t => t.e)
                    .ToList();
                result.AddRange(metadata.EntryPointParts
                    .Where(e => e.Suffix == ValidEntryPointSuffix)
                    .Select(entryPoint => (new MacroDefinition(entryPoint.MacroName, metadata.Group, comment), nonMatchedEntities.AsReadOnlyList()))
                );
            }
        }
        return result;
    }

    /// <summary>
    /// List macros that match the given attributes.
    /// </summary>
    /// <param name="metaAttributes"></param>
    /// <param name="ct"></param>
    /// <returns>For each MetaAttributeCollection provided, a list of the macros that match it</returns>
    public async Task<IEnumerable<IReadOnlyList<MacroDefinition>>> ListMacros(
        IEnumerable<MetaAttributeCollection> metaAttributes, CancellationToken ct)
    {
        var macroList = await ListMetadata(ct).ConfigureAwait(false);
        // Use MetaMatcher to check if the macro can be used for the entities
        var macros = macroList.Where(m => IsValidWithMetaMatcher(m.MacroFileMeta))
            .Select(m => (m, LoadMetaMatcher(m.MacroFileMeta.MetaMatcher))).ToList();
            
        // Each attribute collection is checked in parallel, and the output keeps the input order.
        return await Task.WhenAll(metaAttributes.Select(async (MetaAttributeCollection meta) =>
        {
            var result = new List<MacroDefinition>();
            foreach (var (fileMeta, matcher) in macros)
            {
                // On cancellation the partial list is returned instead of throwing, so a cancelled
                // call can return incomplete results.
                if(ct.IsCancellationRequested) return result;
                    
                // Verify if the entities match macro MetaMatcher
                if (await matcher.DoMetaAttributesMatchAsync(meta, m_entityCatalog).ConfigureAwait(false))
                {
                    // add to result if matched
                    result.AddRange(fileMeta.MacroFileMeta.EntryPointParts.Where(e => e.Suffix == ValidEntryPointSuffix)
                        .Select(entryPoint => new MacroDefinition(entryPoint.MacroName, fileMeta.MacroFileMeta.Group, fileMeta.Comment)));
                }
            }
            return result;
        })).ConfigureAwait(false);
    }


    /// <summary>
    /// Is a meta file valid for macro execution?
    /// </summary>
    /// <param name="meta">Meta file to check.</param>
    /// <returns></returns>
    public static bool IsValid([NotNullWhen(true)] MacroFileMeta? meta)
    {
        // A meta that is invalid but not available for entities still passes when its version
        // fits; a null meta never passes.
        if (meta is {IsValid: true} || meta is { IsAvailableForEntities: false })
            return IsValidVersion(meta);
        return false;
    }
    
    public static bool IsValidWithMetaMatcher([NotNullWhen(true)] MacroFileMeta? meta)
    {
        // Stricter than IsValid: the meta must be both valid and available for entities, because
        // only those carry a matcher that is used.
        return meta is {IsValid: true, IsAvailableForEntities: true } && IsValidVersion(meta);
    }

    private static bool IsValidVersion(MacroFileMeta? meta)
    {
        // The version is a closed range: with MacroVersion 3, a Version of (2, 3) passes and (4,
        // 5) fails. A null meta gives false.
        return meta?.Version.Item1 <= MacroDataModel.MacroVersion &&
               MacroDataModel.MacroVersion <= meta.Version.Item2;
    }

    private static MetaMatcher LoadMetaMatcher(string metaMatcher)
    {
        // The matcher string is read as UTF-8 DataContract XML; malformed input throws from
        // ReadObject.
        using var ms = new MemoryStream(Encoding.UTF8.GetBytes(metaMatcher));
        var dcs = new DataContractSerializer(typeof(MetaMatcher));
        return (MetaMatcher) dcs.ReadObject(ms);
    }

    private async Task<IEnumerable<(MacroFileMeta MacroFileMeta, string Comment)>> ListMetadata(CancellationToken ct)
    {
        var directories = await m_storageRepository.ListDirectories(StorageGroup.Macro, CachePreference.DownloadIfExpired).ConfigureAwait(false);
        var files = (await Task.WhenAll(directories.Select(d => d.ListFiles(CachePreference.DownloadIfExpired, ct)))
            .ConfigureAwait(false)).SelectMany(t => t);
        // Files without macro metadata are skipped; the Comment is passed through as stored.
        return files.Where(f => f.Metadata.MacroFileMeta != null).Select(f => (f.Metadata.MacroFileMeta!, f.Metadata.Comment));
    }
}
