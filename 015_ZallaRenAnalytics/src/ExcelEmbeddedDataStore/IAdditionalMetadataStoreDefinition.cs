/*
 * Exposes a get-only collection of metadata inclusions for a data store definition.
 */
using System.Collections.Generic;

namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public interface IAdditionalMetadataStoreDefinition
    {
        ICollection<MetadataInclusion> MetaInclusions { get; }
    }
}
