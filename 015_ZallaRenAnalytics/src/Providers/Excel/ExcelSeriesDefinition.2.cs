/*
 * Describes one Excel-backed time series: its name, workbook path, change time, date flag, data
 * range and meta-attributes, which it reads from and writes to XML and can clone. SaveToXml
 * records the data range's runtime type name on the Region element. LoadFromXml hands that name to
 * the resolver to build the matching range, so each range type must be resolvable under its own
 * type name. Loading also forces the Database and SeriesProviderSourceMask meta-attributes, moves
 * Country values to Region when the system no longer defines Country, and then makes the
 * meta-attributes read-only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;

using Microsoft.Practices.Unity;

using TimeStamp = System.DateTime;

namespace ZallaRen.Analytics.Providers.Excel
{
    public sealed class ExcelSeriesDefinition : IXmlLoadSave, IEntityData, ICloneable
    {
        #region Public
        public ExcelSeriesDefinition(IResolver resolver, IDictionaryAttributeCollectionSource attributeCollectionSource,
            IMetaAttributeSerializer metaAttributeSerializer)
        {
            EntityType = "TimeSeries";
            m_resolver = resolver;
            m_attributeCollectionSource = attributeCollectionSource;
            m_metaAttributeSerializer = metaAttributeSerializer;

            // New definitions carry Database = Excel before any load.
            MetaAttributes = new MetaAttributeCollection {{"Database", "Excel"}};
        }

        /// <summary>
        /// Services are shared by reference. DataRange and MetaAttributes go through their own
        /// Clone methods, so replacing either one on the copy does not touch the original.
        /// </summary>
        private ExcelSeriesDefinition(ExcelSeriesDefinition original)
        {
            EntityType = original.EntityType;
            m_resolver = original.m_resolver;
            m_attributeCollectionSource = original.m_attributeCollectionSource;
            m_metaAttributeSerializer = original.m_metaAttributeSerializer;

            // A null range stays null in the copy.
            if (original.DataRange != null)
            {
                DataRange = (ExcelDataRange)original.DataRange.Clone();
            }

            PrimaryName = original.PrimaryName;
            Path = original.Path;
            LastChanged = original.LastChanged;
            HasDates = original.HasDates;
            MetaAttributes = original.MetaAttributes.Clone();
        }

        public string EntityType { get; }

        public ExcelDataRange DataRange { get; set; }
        public string PrimaryName { get; set; }
        public string Path { get; set; }
        public TimeStamp LastChanged { get; internal set; }
        public bool HasDates { get; set; }
        public MetaAttributeCollection MetaAttributes { get; private set; }

        #endregion

        #region IEntityData

        public System.Xml.Linq.XContainer Payload => null;

        public int? ServerId => null;

        #endregion

        #region Private

        /// <summary>
        /// If the system still defines Country, nothing changes. Otherwise Country is removed and
        /// its values are moved to Region unless Region already has values. For example, Country
        /// [A] with no Region becomes Region [A]. Country [A] with Region [B] becomes just Region
        /// [B].
        /// </summary>
        private void DoCountryToRegionFix(MetaAttributeCollection metaAttributes)
        {
            // Fix for change from country => region, we need to null the old country meta-attribute
            if (m_attributeCollectionSource.AttributeCollection.TryGetValue("Country", out _))
            {
                return; // The Country meta-attribute exists in the system still
            }

            // An empty Country list still removes Country, and it sets Region to that empty list
            // when Region has no values.
            if (metaAttributes.TryGetValues("Country", out List<object> countries) && countries != null)
            {
                metaAttributes.Remove("Country");
                if (metaAttributes.TryGetValues("Region", out List<object> regions) && regions.Count > 0)
                {
                    return; // The series definition already has Region values set, no need to migrate the country values
                }

                metaAttributes.SetValue("Region", countries);
            }
        }

        #endregion

        #region IXmlLoadSave

        /// <summary>
        /// PrimaryName, Path, LastChanged, Region and meta are required and make the load throw if
        /// absent. HasDates is optional and defaults to false.
        /// </summary>
        public void LoadFromXml(System.Xml.Linq.XElement document)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, "document");

            System.Xml.Linq.XNamespace ns = XmlNamespace;

            PrimaryName = (string)document.ElementOrThrow(ns + "PrimaryName");
            Path = (string)document.ElementOrThrow(ns + "Path");
            HasDates = (bool?)document.Element(ns + "HasDates") ?? false;
            // Parsed with the invariant culture, so the result does not depend on the machine's
            // locale.
            LastChanged = DateTime.Parse((string)document.ElementOrThrow(ns + "LastChanged"), CultureInfo.InvariantCulture);

            var region = document.ElementOrThrow(ns + "Region");
            // The Name attribute holds the range's type name as written by SaveToXml. The resolved
            // instance then reads its own settings from the same element.
            DataRange = m_resolver.Resolve<ExcelDataRange>((string)region.Attribute("Name"));

            DataRange.LoadFromXml(region);

            // A fresh collection replaces any earlier one. The two values set after deserializing
            // overwrite whatever the XML held for those keys.
            MetaAttributes = new MetaAttributeCollection();
            var meta = document.ElementOrThrow(ns + "meta");
            m_metaAttributeSerializer.LoadFromXml(MetaAttributes, meta, false, ns);
            MetaAttributes.SetValue("Database", "Excel");
            MetaAttributes.SetValue("SeriesProviderSourceMask", 1);
            
            // The migration must run before MakeReadOnly, because it removes and sets values.
            DoCountryToRegionFix(MetaAttributes);
            MetaAttributes.MakeReadOnly();
        }

        /// <summary>
        /// The null DataRange check comes after four elements are already added, so a failed save
        /// leaves them in the caller's element.
        /// </summary>
        public void SaveToXml(System.Xml.Linq.XElement document)
        {
            System.Xml.Linq.XNamespace ns = XmlNamespace;

            document.Add(new System.Xml.Linq.XElement(ns + "PrimaryName", PrimaryName));
            document.Add(new System.Xml.Linq.XElement(ns + "Path", Path));
            document.Add(new System.Xml.Linq.XElement(ns + "HasDates", HasDates.ToString(CultureInfo.InvariantCulture)));
            // Converted to UTC before writing.
            document.Add(new System.Xml.Linq.XElement(ns + "LastChanged", LastChanged.ToUniversalTime()));

            var region = new System.Xml.Linq.XElement(ns + "Region");
            if (DataRange == null)
            {
                throw new InvalidOperationException("DataRange cannot be null when saving");
            }
            region.Add(new System.Xml.Linq.XAttribute("Name", DataRange.GetType().Name));

            // Meta-attributes are written straight into the document, not under Region. Region is
            // appended last, after the range has filled it.
            m_metaAttributeSerializer.SaveToXml(MetaAttributes, document, ns, false, false);

            DataRange.SaveToXml(region);
            document.Add(region);
        }

        #endregion

        #region ICloneable members

        public ExcelSeriesDefinition Clone()
        {
            return new ExcelSeriesDefinition(this);
        }

        /// <summary>
        /// Forwards to the typed Clone, so both paths return the same kind of copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        /// <summary>
        /// Consulted only by the Country-to-Region migration to see which attributes the system
        /// still defines.
        /// </summary>
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly IMetaAttributeSerializer m_metaAttributeSerializer;
        private readonly IResolver m_resolver;

        private const string XmlNamespace = "http://schemas.vendor.example/2009/excelconfiguration";
    }
}
