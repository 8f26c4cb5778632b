/*
 * Wraps a storage directory item as a macro directory. The description, path and read-only flag
 * are passed straight through, and each listed file item is turned into a MacroFile.
 */
using System.Threading;
using ZallaRen.Communication;
using ZallaRen.FileStorage;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro;

public class MacroDirectory : IMacroDirectory
{
    private readonly IDirectoryItem m_directoryItem;

    public MacroDirectory(IDirectoryItem directoryItem)
    {
        m_directoryItem = directoryItem;
    }

    public string Description => m_directoryItem.Description;

    public Common.Mri Path => m_directoryItem.Path;

    public async Task<IEnumerable<IMacroFile>> ListFiles()
    {
        // Uses cached data unless it has expired, cannot be cancelled, and copies the results into
        // a new list.
        return (await m_directoryItem.ListFiles(CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false)).ToArray()
            .Select(f => new MacroFile(f)).ToList();
    }

    public bool IsReadOnly => m_directoryItem.IsReadOnly;
}
