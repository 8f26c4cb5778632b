/*
 * Turns a central database search reply into a list of entities and keeps only embedded or
 * calculated time series. LoadFromXml needs the central database series provider. It reads each
 * entity's meta attributes from the series namespace, and it lets the provider adjust the name and
 * attributes before wrapping them in an entity with read-only attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed partial class CentralDatabaseSearchResultCollection : List<IEntity>, IXmlLoadSave
    {
        private static readonly XNamespace Namespace = "http://schemas.vendor.example/2010/series";
        private readonly ISeriesProviderManager m_providers;
        private readonly IMetaAttributeSerializer m_metaAttributeSerializer;

        public CentralDatabaseSearchResultCollection(ISeriesProviderManager providers, IMetaAttributeSerializer metaAttributeSerializer)
        {
            m_providers = providers;
            m_metaAttributeSerializer = metaAttributeSerializer;
        }

        /// <summary>
        /// Search results only come from the server; they are never written.
        /// </summary>
        void IXmlLoadSave.SaveToXml(XElement document)
        {
            throw new NotSupportedException();
        }

        void IXmlLoadSave.LoadFromXml(XElement document)
        {
            ISeriesProvider cdb;
            // This check runs before Clear, so a missing provider throws without discarding the
            // current contents.
            if (!m_providers.TryGetSeriesProvider("mb", out cdb))
            {
                throw new InvalidOperationException("Could not find provider for central database.");
            }

            Clear();

            // Only direct entity children are read. A missing primname or MetaProperties/meta
            // element throws and leaves the list partly filled.
            foreach (var series in document.Elements("entity"))
            {
                var primaryName = (string)series.AttributeOrThrow("primname");
                var metaAttributes = series.ElementOrThrow(Namespace + "MetaProperties").ElementOrThrow(Namespace + "meta");
                var meta = new MetaAttributeCollection();
                m_metaAttributeSerializer.LoadFromXml(meta, metaAttributes, false, Namespace);

                // Entities of any other kind are dropped without notice.
                var isSeries = CentralDatabaseSeriesProvider.IsEmbeddedSeries(meta) || CentralDatabaseSeriesProvider.IsCalculatedSeries(meta);
                if (isSeries)
                {
                    // The adjusted name may differ from the primname in the reply, and the
                    // attributes are made read-only only after the adjustment.
                    primaryName = CentralDatabaseSeriesProvider.AdjustMetaAttributes(primaryName, meta, null, cdb);
                    meta.MakeReadOnly();

                    var e = new BasicEntity(primaryName, "TimeSeries", meta);
                    Add(e);
                }
            }
        }
    }
}
