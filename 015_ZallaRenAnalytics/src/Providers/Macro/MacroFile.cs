/*
 * Adapts a stored file item to the macro file interface. Every member reads from or forwards to
 * the wrapped item. The name is taken from the path without its extension, and validity comes from
 * the item's macro metadata.
 */
using System.Threading;
using ZallaRen.Communication;
using ZallaRen.FileStorage;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

#nullable disable

namespace ZallaRen.Analytics.Providers.Macro;

public class MacroFile : IMacroFile
{
    private readonly IFileItem m_fileItem;

    public MacroFile(IFileItem fileItem)
    {
        m_fileItem = fileItem;
    }

    public void MoveToRecycleBin(CancellationToken cancellationToken)
    {
        m_fileItem.MoveToRecycleBin(cancellationToken);
    }

    public IFileItem File => m_fileItem;

    public bool CanBeMovedToRecycleBin => m_fileItem.CanBeMovedToRecycleBin;

    public string Name => m_fileItem.Path.FileNameWithoutExtension;

    public string Title => m_fileItem.Title;

    public Common.Mri Path => m_fileItem.Path;

    public bool IsValid => m_fileItem.Metadata.MacroFileMeta.IsValid;

    /// <summary>
    /// Falls back to an empty string, so this property never returns null when no saver is
    /// recorded.
    /// </summary>
    public string LastSavedBy => m_fileItem.Metadata.LastSavedBy ?? string.Empty;


    public bool CanHaveHistoricalVersion => m_fileItem.CanHaveHistoricalVersion;

    public async Task<IReadOnlyList<IFileItem>> GetHistoricalVersions(CancellationToken cancellationToken)
    {
        // Returns an empty array instead of asking the item for versions it cannot have.
        if (!CanHaveHistoricalVersion)
            return Array.Empty<IFileItem>();

        return await m_fileItem.GetHistoricalVersions(cancellationToken).ConfigureAwait(false);
    }

    public DateTimeOffset? LastModified => m_fileItem.Metadata.LastModified;
}
