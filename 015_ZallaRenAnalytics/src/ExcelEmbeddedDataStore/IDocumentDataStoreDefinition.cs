/*
 * Joins output settings, embedded-data naming, XML load and save, and metadata inclusions into one
 * document data store definition. It adds the document name, title mode, channel settings,
 * analysis id, document XML and output series type.
 */
using ZallaRen.Analytics.Analyses;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public interface IDocumentDataStoreDefinition : IOutputDefinition, IEmbeddedData, Communication.IXmlLoadSave, IAdditionalMetadataStoreDefinition
    {
        string DocumentName { get; set; }

        TitleMode TitleMode { get; set; }

        IList<ChannelSetting> ChannelSettings { get; }

        bool IsNew { get; }

        string AnalysisId { get; set; }

        XDocument DocumentXml { get; set; }
        AnalysisDataCapabilities OutputSeriesType { get; set; }
        bool IncludeAnalysesDescriptionInTitle { get; set; }
    }
}
