/*
 * Copies an EntityDefinition's type name, server id, description and title attributes into an
 * immutable record, and Create rejects a null definition.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Communication.Entity;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed record SearchResultCaptureEntityDefinition(string TypeName, string ServerId, string Description, IReadOnlyList<string> TitleAttributes)
{
    public static SearchResultCaptureEntityDefinition Create(EntityDefinition definition)
    {
        ArgumentNullExceptionEx.ThrowIfNull(definition, nameof(definition));
        // ToList snapshots the title attributes into a new list.
        return new SearchResultCaptureEntityDefinition(definition.TypeName, definition.ServerId, definition.Description, definition.TitleAttributes.ToList());
    }
}
