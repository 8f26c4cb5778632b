/*
 * Declares a title generator that makes titles for a data store definition, either from the
 * definition alone or with supplied metadata collections, and exposes the ITitleGenerator it uses.
 */
using System.Collections.Generic;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    public interface ICustomTitleGenerator
    {
        ITitleGenerator TitleGenerator { get; }

        TitleGeneratorResult GetTitles(IDataStoreDefinition definition);

        TitleGeneratorResult GetTitles(
            IDataStoreDefinition definition,
            IEnumerable<MetaAttributeCollection> metadata);
    }
}
