using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Adds the series among chosen search results to a data set, each as a row after the rows
    /// there are, with its attributes and title.
    /// </summary>
    public sealed class SeriesRowLoader
    {
        private readonly IEntityCatalog m_entityCatalog;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IDictionaryAttributeCollectionSource m_attributes;
        private readonly IErrorSink m_errorSink;

        public SeriesRowLoader(IEntityCatalog entityCatalog, ITitleGenerator titleGenerator, IDictionaryAttributeCollectionSource attributes, IErrorSink errorSink)
        {
            m_entityCatalog = entityCatalog;
            m_titleGenerator = titleGenerator;
            m_attributes = attributes;
            m_errorSink = errorSink;
        }

        /// <summary>
        /// Entities of other types (lists, regions, a group's heading) are left out; a series that
        /// fails to load is reported and left out.
        /// </summary>
        public async Task AddAsync(IDataStoreDefinition definition, object selection)
        {
            try
            {
                var names = EntityHelper.GetEntityDescriptions(selection)
                    .Where(entity => entity.PrimaryName != null && entity.EntityType == WellKnownEntityTypeNames.TimeSeries)
                    .Select(entity => entity.PrimaryName)
                    .ToList();
                foreach (var result in await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(names, CalculationContext.RootInstance)).ConfigureAwait(true))
                {
                    if (result.Data == null)
                    {
                        m_errorSink.ReportError(result.DownloadError);
                        continue;
                    }

                    var row = new SeriesCalculationSetting
                    {
                        PrimaryName = result.Data.PrimaryName,
                        DisplayIndex = definition.Entities.Count,
                        Title = await m_titleGenerator.GetTitleForEntity(result.Data, null, CancellationToken.None).ConfigureAwait(true)
                    };
                    row.Initialize(result.Data.MetaAttributes, m_attributes, null);
                    definition.Entities.Add(row);
                }
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Unable to add the series to the data set.");
            }
        }
    }
}
