/*
 * Describes a time series stored in an Excel workbook region, read from and written to XML
 * elements in one fixed namespace. LoadFromXml fills the name, path, date flag, timestamp, a data
 * range resolved by its type name, and the meta attributes. It then sets the Database and
 * SeriesProviderSourceMask values, may move Country values to Region, and makes the attributes
 * read-only. SaveToXml writes the same elements back, giving the range element its type name so a
 * later load can resolve it again. Clone copies through a private constructor that reuses the
 * injected services and clones the range and the attributes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Extensions;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Providers.Excel
{
    public sealed class ExcelSeriesDefinition : IXmlLoadSave, IEntityData, ICloneable
    {
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly IMetaAttributeSerializer m_metaAttributeSerializer;
        private readonly ISettingsRepository m_settingsRepository;
        private readonly IResolver m_resolver;
        private const string XmlNamespace = "http://schemas.vendor.example/2009/excelconfiguration";

        public ExcelSeriesDefinition(
            IResolver resolver,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            IMetaAttributeSerializer metaAttributeSerializer,
            ISettingsRepository settingsRepository)
        {
            EntityType = "TimeSeries";
            m_resolver = resolver;
            m_attributeCollectionSource = attributeCollectionSource;
            m_metaAttributeSerializer = metaAttributeSerializer;
            m_settingsRepository = settingsRepository;
            // A new definition carries Database=Excel before any load; LoadFromXml replaces this
            // collection and sets the value again.
            MetaAttributes = new MetaAttributeCollection {
                {"Database", "Excel"},
            };
        }

        /// <summary>
        /// The services are shared by reference, while the range and attributes are cloned. A null
        /// DataRange stays null in the copy.
        /// </summary>
        private ExcelSeriesDefinition(ExcelSeriesDefinition original)
        {
            EntityType = original.EntityType;
            m_resolver = original.m_resolver;
            m_attributeCollectionSource = original.m_attributeCollectionSource;
            m_metaAttributeSerializer = original.m_metaAttributeSerializer;
            m_settingsRepository = original.m_settingsRepository;
            if (original.DataRange != null) DataRange = (ExcelDataRange)original.DataRange.Clone();
            PrimaryName = original.PrimaryName;
            Path = original.Path;
            LastChanged = original.LastChanged;
            HasDates = original.HasDates;
            MetaAttributes = original.MetaAttributes.Clone();
        }

        public string EntityType { get; }

        [CanBeNull]
        public ExcelDataRange DataRange { get; set; }

        [CanBeNull]
        public string PrimaryName { get; set; }

        [CanBeNull]
        public string Path { get; set; }

        public DateTime LastChanged { get; internal set; }

        public bool HasDates { get; set; }

        /// <summary>
        /// Collection of meta attributes defined in XML file.
        /// Only supplementary info, we can't actually load data based on them
        /// </summary>
        [NotNull]
        public MetaAttributeCollection MetaAttributes { get; private set; }

        /// <summary>
        /// Always null for this entity type.
        /// </summary>
        public XContainer Payload
        {
            get { return null; }
        }

        /// <summary>
        /// Always null for this entity type.
        /// </summary>
        public int? ServerId
        {
            get { return null; }
        }


        public void LoadFromXml(XElement document)
        {
            // Every failure below leaves as ExcelSeriesDefinitionXmlLoadException. A duplicate
            // meta attribute gets a message naming the attribute and the configured definition
            // file location.
            try {
                ArgumentNullExceptionEx.ThrowIfNull(document, "document");

                XNamespace excelNamespace = XmlNamespace;
                PrimaryName = (string)document.ElementOrThrow(excelNamespace + "PrimaryName");
                Path = (string)document.ElementOrThrow(excelNamespace + "Path");
                // HasDates is optional: a missing element casts to null and becomes false.
                HasDates = ((bool?)document.Element(excelNamespace + "HasDates")).GetValueOrDefault();
                // Parsed with the invariant culture to match the culture-independent form
                // SaveToXml writes.
                LastChanged = DateTime.Parse(
                    (string)document.ElementOrThrow(excelNamespace + "LastChanged"), CultureInfo.InvariantCulture);
                XElement dataRangeElement = document.ElementOrThrow(excelNamespace + "Region");
                // The Name attribute holds the range's type name, written by SaveToXml. The
                // resolver maps it to an instance, which then reads its own settings from the same
                // element.
                DataRange = m_resolver.Resolve<ExcelDataRange>((string)dataRangeElement.Attribute("Name"));
                DataRange.LoadFromXml(dataRangeElement);
                // A fresh collection drops attributes from the constructor or an earlier load.
                // Database and SeriesProviderSourceMask are applied after the file's values are
                // read.
                MetaAttributes = new MetaAttributeCollection();
                XElement metaElement = document.ElementOrThrow(excelNamespace + "meta");
                m_metaAttributeSerializer.LoadFromXml(
                    MetaAttributes, metaElement, false, excelNamespace);
                MetaAttributes.SetValue("Database", "Excel");
                MetaAttributes.SetValue("SeriesProviderSourceMask", 1);

               // Must run before MakeReadOnly, because it removes and sets values.
               DoCountryToRegionFix(MetaAttributes);

                MetaAttributes.MakeReadOnly();
            }
            catch (MetaAttributeAlreadyExistsException exception) {
                throw new ExcelSeriesDefinitionXmlLoadException(
                    "Error when loading excel series definition from xml: Attribute " + exception.AttributeName
                    + " occurs more than once in " + m_settingsRepository.Load<IExcelDefinitionConfiguration>().Result.DefinitionFileLocation
                    + ".");
            }
            catch (Exception exception) {
                throw new ExcelSeriesDefinitionXmlLoadException(exception);
            }
        }

        /// <summary>
        /// Skipped entirely when the attribute source defines "Country". Otherwise, a file with
        /// Country=X and no Region ends with Region=X and no Country. If Region already has values,
        /// Country is removed and Region is kept.
        /// </summary>
        private void DoCountryToRegionFix(MetaAttributeCollection metaAttributes)
        {
            if (m_attributeCollectionSource.AttributeCollection.TryGetValue("Country", out _))
            {
                return;
            }

            if (metaAttributes.TryGetValues("Country", out var countryValues) &&
                    countryValues != null)
            {
                metaAttributes.Remove("Country");
                if (metaAttributes.TryGetValues("Region", out var regionValues) &&
                        regionValues.Count > 0)
                {
                    // An existing non-empty Region wins, so the removed Country values are
                    // dropped.
                    return;
                }

                metaAttributes.SetValue("Region", countryValues);
            }
        }

        public void SaveToXml(XElement document)
        {
            XNamespace excelNamespace = XmlNamespace;
            document.Add(new XElement(excelNamespace + "PrimaryName", PrimaryName));
            document.Add(new XElement(excelNamespace + "Path", Path));
            document.Add(new XElement(excelNamespace + "HasDates", HasDates.ToString(CultureInfo.InvariantCulture)));
            // Stored as UTC, so a later load yields the universal time, not the original local
            // value.
            document.Add(new XElement(excelNamespace + "LastChanged", LastChanged.ToUniversalTime()));
            XElement dataRangeElement = new XElement(excelNamespace + "Region");
            // The four elements added above stay in the document when this throws.
            if (DataRange == null) {
                throw new InvalidOperationException("DataRange cannot be null when saving");
            }

            // The type name written here is what LoadFromXml hands to the resolver.
            dataRangeElement.Add(new XAttribute("Name", DataRange.GetType().Name));
            m_metaAttributeSerializer.SaveToXml(MetaAttributes, document, excelNamespace, false, false);
            DataRange.SaveToXml(dataRangeElement);
            // The range element is appended only after its content is written, so it comes after
            // the meta attributes.
            document.Add(dataRangeElement);
        }

        public ExcelSeriesDefinition Clone()
        {
            return new ExcelSeriesDefinition(this);
        }

        /// <summary>
        /// The non-generic interface returns the same typed copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
