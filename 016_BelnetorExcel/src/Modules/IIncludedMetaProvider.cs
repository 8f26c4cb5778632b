using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace Belnetor.Excel.Modules
{
    /// <summary>
    /// Gives the metadata of the series that a data set or document output includes, from which the
    /// additional metadata dialog offers the attributes to write.
    /// </summary>
    public interface IIncludedMetaProvider
    {
        ICollection<MetaAttributeCollection> GetIncludedMeta();
    }
}
