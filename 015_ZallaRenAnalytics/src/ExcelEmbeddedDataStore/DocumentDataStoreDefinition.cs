/*
 * Holds the settings of a data store embedded in an Excel document and round-trips them through
 * XML. The constructor sets the defaults for a fresh definition. LoadFromXml overwrites them from
 * a serialized element, keeps the current value wherever an optional element is absent, and clears
 * IsNew. SaveToXml writes the same element names back. Some enums travel by name and others as
 * integers, so each loader must mirror its writer. Channel settings and metadata inclusions live
 * in two private lists whose entries serialize themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;
using ZallaRen.Analytics.ExcelEmbeddedDataStore;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    /// <summary>
    /// Definition of an embedded excel datastore
    /// </summary>
    public class DocumentDataStoreDefinition : IDocumentDataStoreDefinition, IOutputDefinition, IEmbeddedData, IXmlLoadSave, IAdditionalMetadataStoreDefinition
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DocumentDataStoreDefinition()
        {
            // Defaults for a new definition; LoadFromXml replaces most of them, but optional
            // elements missing from the XML leave these values in place.
            this.DataStoreType = "Document";
            this.OutputOrientation = ExcelOutputOrientation.Column;
            this.CanSelectTarget = true;
            this.TitleMode = TitleMode.Automatic;
            // IsNew has a private setter and is cleared only at the end of LoadFromXml, so it
            // stays true until a definition has been loaded.
            this.IsNew = true;
            // The chained assignment gives StartDate and EndDate the same PointInTime.Empty value;
            // the separate Start and End properties are not set here.
            this.StartDate = EndDate = PointInTime.Empty;
            this.ExcelMissingValueOutput = ExcelMissingValueOutput.Empty;
            this.OutputSeriesType = AnalysisDataCapabilities.TimeSeries;
            this.IncludeAnalysesDescriptionInTitle = true;
        }

        /// <summary>
        /// These lists are readonly but their contents are mutable through ChannelSettings and
        /// MetaInclusions, and LoadFromXml appends to them.
        /// </summary>
        private readonly List<ChannelSetting> m_channelSettings = new List<ChannelSetting>();
        private readonly List<MetadataInclusion> m_metaInclusions = new List<MetadataInclusion>();

        /// <exclude />
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the type of the title.
        /// </summary>
        /// <value>The type of the title.</value>
        public TitleMode TitleMode { get; set; }

        /// <exclude />
        public IList<ChannelSetting> ChannelSettings => this.m_channelSettings;

        /// <exclude />
        public bool IsNew { get; private set; }

        /// <exclude />
        public bool IsLinked { get; set; }

        /// <exclude />
        public Mri SourceDocumentMri { get; set; }

        /// <exclude />
        public bool UseFlatListView { get; set; }

        /// <exclude />
        public string AnalysisId { get; set; }

        /// <exclude />
        public XDocument DocumentXml { get; set; }

        /// <exclude />
        public AnalysisDataCapabilities OutputSeriesType { get; set; }

        /// <inheritdoc />
        public ICollection<MetadataInclusion> MetaInclusions => m_metaInclusions;


        /// <exclude />
        public PointInTime Start { get; set; }

        /// <exclude />
        public PointInTime End { get; set; }

        /// <exclude />
        public bool OnlyAdjustColumnWidthForValues => true;

        /// <exclude />
        public bool UsesCommonCalendar => true;

        /// <exclude />
        public string DataStoreName { get; set; }

        /// <exclude />
        public string DataStoreSheetName { get; set; }

        /// <exclude />
        public string DataStoreType { get; set; }

        /// <exclude />
        public bool CanSelectTarget { get; set; }

        /// <exclude />
        public bool NewTarget { get; set; }

        /// <exclude />
        public bool IsCreate { get; set; }

        /// <exclude />
#pragma warning disable CA1720 // Identifier contains type name
        public string XmlRootName => "DocumentDataStoreDefinition";
#pragma warning restore CA1720 // Identifier contains type name

        /// <exclude />
        public int? FixedRowIndex { get; set; }

        /// <exclude />
        public int? FixedColumnIndex { get; set; }

        /// <exclude />
        public bool TitlesAsLink { get; set; }

        /// <exclude />
        public ExcelOutputOrientation OutputOrientation { get; set; }

        /// <exclude />
        public PointInTime StartDate { get; set; }

        /// <exclude />
        public PointInTime EndDate { get; set; }

        /// <exclude />
        public bool UseCellReferenceForStartDate { get; set; }

        /// <exclude />
        public string StartDateCell { get; set; }

        /// <exclude />
        public bool UseCellReferenceForEndDate { get; set; }

        /// <exclude />
        public string EndDateCell { get; set; }

        /// <exclude />
        public bool? UseAutomaticPositioning { get; set; }

        /// <exclude />
        public ExcelMissingValueOutput ExcelMissingValueOutput { get; set; }

        /// <exclude />
        public ExcelOutputOrder OutputOrder { get; set; }

        /// <exclude />
        public ExcelPeriodDateType PeriodDateType { get; set; }

        /// <inheritdoc />
        public bool IncludeAnalysesDescriptionInTitle { get; set; }

        /// <exclude />
        public void LoadFromXml(XElement document)
        {
            // A null element cannot be read at all, so it is rejected before any property is
            // changed.
            if (document == null)
            {
                throw new XmlException("Serialized DataStoreDefinition does not contain root element.");
            }

            // An explicit string cast of a missing element yields null, so these names become null
            // when absent; an empty element yields an empty string.
            DataStoreName = (string)document.Element("DataStoreName");
            DataStoreType = (string)document.Element("DataStoreType");
            DocumentName = (string)document.Element("DocumentName");

            this.AnalysisId = (string)document.Element("AnalysisId");
            // Dates are parsed from the invariant text form that SaveToXml produces with
            // ToInvariantString.
            this.StartDate = PointInTime.FromInvariantString((string)document.Element("StartDate"));
            this.EndDate = PointInTime.FromInvariantString((string)document.Element("EndDate"));

            // Unlike the optional elements below, OutputSeriesType is required here: the int
            // conversion throws if the element is missing or not an integer. It is stored as the
            // enum's numeric value.
            this.OutputSeriesType = (AnalysisDataCapabilities)(int)document.Element("OutputSeriesType");

            // Absent means false, matching SaveToXml, which writes this element only when the flag
            // is true.
            this.TitlesAsLink = (bool?)document.Element("TitlesAsLink") ?? false;

            var outputElement = document.Element("Output");
            if (outputElement != null)
            {
                // Orientation is stored by enum name, as written by Enum.GetName; an unrecognized
                // name makes Enum.Parse throw.
                this.OutputOrientation = (ExcelOutputOrientation)Enum.Parse(typeof(ExcelOutputOrientation), outputElement.Value);
            }

            var positionElement = document.Element("Position");
            if (positionElement != null)
            {
                // Each attribute is read independently and becomes null when missing; SaveToXml
                // writes Position only when both indices have values.
                this.FixedColumnIndex = (int?)positionElement.Attribute("Column");
                this.FixedRowIndex = (int?)positionElement.Attribute("Row");
            }

            var titleElement = document.Element("TitleMode");
            if (titleElement != null)
            {
                this.TitleMode = (TitleMode)Enum.Parse(typeof(TitleMode), titleElement.Value);
            }

            var storeSheetNameElement = document.Element("DataStoreSheetName");
            if (storeSheetNameElement != null)
            {
                // When the element is absent the sheet name keeps its previous value rather than
                // being reset to null.
                this.DataStoreSheetName = storeSheetNameElement.Value;
            }

            var outputOrderElement = document.Element("OutputOrder");
            if (outputOrderElement != null)
            {
                // OutputOrder and PeriodDateType are stored as integers; if absent, they keep
                // their current values, which on a new instance are the enums' zero values.
                this.OutputOrder = (ExcelOutputOrder)(int)outputOrderElement;
            }

            var periodDateTypeElement = document.Element("PeriodDateType");
            if (periodDateTypeElement != null)
            {
                this.PeriodDateType = (ExcelPeriodDateType)(int)periodDateTypeElement;
            }

            // This flag defaults to true, mirroring SaveToXml, which writes the element only when
            // the flag is false; for example, an XML without it loads as true.
            this.IncludeAnalysesDescriptionInTitle = ((bool?)document.Element("IncludeAnalysesDescriptionInTitle")) ?? true;

            var missingValueOutput = document.Element("ExcelMissingValueOutput");
            if (missingValueOutput != null)
            {
                this.ExcelMissingValueOutput = (ExcelMissingValueOutput)Enum.Parse(typeof(ExcelMissingValueOutput), missingValueOutput.Value);
            }

            // The lookup uses the namespace-qualified name, so a CalculiDocument element without
            // that namespace is not found and DocumentXml is left unchanged.
            var docXml = document.Element(ManuscriptDataModel.DocumentXmlNamespace + "CalculiDocument");
            if (docXml != null)
            {
                // The found element becomes the root of a new XDocument, matching how SaveToXml
                // writes DocumentXml.Root back.
                var doc = new XDocument();
                doc.Add(docXml);
                this.DocumentXml = doc;
            }

            // Load channels
            foreach (var channelXml in document.ElementOrThrow("Channels").Elements("Channel"))
            {
                // Each Channel child becomes a new ChannelSetting appended after any entries
                // already in the list.
                var channel = new ChannelSetting();
                channel.LoadFromXml(channelXml);
                this.m_channelSettings.Add(channel);
            }

            // Load metadata inclusions
            var inclusionElement = document.Element("MetaInclusion");
            if (inclusionElement != null)
            {
                // Every child element is read regardless of its name; SaveToXml writes them as
                // Include elements.
                foreach (var incXml in inclusionElement.Elements())
                {
                    var inc = new MetadataInclusion();
                    inc.LoadFromXml(incXml);
                    this.m_metaInclusions.Add(inc);
                }
            }

            this.IsNew = false; // loaded from xml, so no longer new
        }

        /// <exclude />
        public void SaveToXml(XElement document)
        {
            // Null strings produce empty elements, so a null DataStoreName is written as an empty
            // element and reads back as an empty string, not null.
            document.Add(new XElement("DataStoreName", DataStoreName));
            document.Add(new XElement("DataStoreSheetName", this.DataStoreSheetName));
            document.Add(new XElement("DataStoreType", DataStoreType));
            // A null date is written as empty text so that the element is still present for
            // LoadFromXml.
            document.Add(new XElement("StartDate", this.StartDate == null ? string.Empty : this.StartDate.ToInvariantString()));
            document.Add(new XElement("EndDate", this.EndDate == null ? string.Empty : this.EndDate.ToInvariantString()));

            // These three enums are written by name and read back with Enum.Parse; the
            // integer-valued ones follow further down.
            document.Add(new XElement("Output", Enum.GetName(typeof(ExcelOutputOrientation), this.OutputOrientation)));
            document.Add(new XElement("TitleMode", Enum.GetName(typeof(TitleMode), this.TitleMode)));
            document.Add(new XElement("ExcelMissingValueOutput", Enum.GetName(typeof(ExcelMissingValueOutput), this.ExcelMissingValueOutput)));
            document.Add(new XElement("DocumentName", DocumentName));
            // TitlesAsLink is omitted when false, because LoadFromXml treats a missing element as
            // false.
            if (this.TitlesAsLink)
            {
                document.Add(new XElement("TitlesAsLink", this.TitlesAsLink));
            }

            // Only the non-default value false is written; absence loads as true.
            if (!this.IncludeAnalysesDescriptionInTitle)
            {
                document.Add(new XElement("IncludeAnalysesDescriptionInTitle", false));
            }

            // We set position attribute when output sheet has values
            if (this.FixedColumnIndex != null && this.FixedRowIndex != null)
            {
                // Position is written only when both indices are set; a lone row or column index
                // is not saved.
                var positionElement = new XElement("Position");

                positionElement.Add(new XAttribute("Column", this.FixedColumnIndex.Value));
                positionElement.Add(new XAttribute("Row", this.FixedRowIndex.Value));
                document.Add(positionElement);
            }

            // These values are written as integers, matching the int conversions in LoadFromXml.
            document.Add(new XElement("OutputSeriesType", (int)this.OutputSeriesType));
            document.Add(new XElement("OutputOrder", (int)this.OutputOrder));
            document.Add(new XElement("PeriodDateType", (int)this.PeriodDateType));
            // A null or empty AnalysisId is left out, so it loads back as null.
            if (!string.IsNullOrEmpty(this.AnalysisId))
            {
                document.Add(new XElement("AnalysisId", this.AnalysisId));
            }


            // DocumentXml must be set before saving; its root element is added under this node,
            // where LoadFromXml looks for it by its namespaced name.
            document.Add(this.DocumentXml.Root);

            // Save channels
            var channelsElement = new XElement("Channels");
            // The Channels element is written even when the list is empty; each channel adds its
            // own child element.
            foreach (var channel in this.m_channelSettings)
            {
                channel.SaveToXml(channelsElement);
            }

            document.Add(channelsElement);

            // Save metadata inclusions
            if (this.m_metaInclusions.Count > 0)
            {
                // MetaInclusion is written only when there are entries, and LoadFromXml treats its
                // absence as no inclusions.
                var metaInclusionRoot = new XElement("MetaInclusion");

                foreach (var inc in this.m_metaInclusions)
                {
                    inc.SaveToXml(metaInclusionRoot);
                }

                document.Add(metaInclusionRoot);
            }
        }
    }
}
