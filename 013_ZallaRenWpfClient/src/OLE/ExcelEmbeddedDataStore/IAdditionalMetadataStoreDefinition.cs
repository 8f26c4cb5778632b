/*
 * Holds a mutable collection of MetadataInclusion entries for additional metadata in a store
 * definition.
 */
using ZallaRen.Analytics.ExcelEmbeddedDataStore;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    public interface IAdditionalMetadataStoreDefinition
    {
        ICollection<MetadataInclusion> MetaInclusions { get; }
    }
}
