/*
 * Parses a saved calculated-series document: it checks the root element, lets the base manuscript
 * load data read the manuscript content, then turns each ExposedSeries entry into a
 * CalculatedSeriesInfo stored in Info under the last colon-separated part of its primary name. The
 * owning model copies Info into its own map on load.
 */
namespace ZallaRen.Analytics.CalculatedSeries;

using System.Globalization;
using System.Xml.Linq;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

public partial class CalculatedSeriesDataModel
{
    public sealed class ManuscriptLoadData : ManuscriptDataModel.ManuscriptLoadData
    {
        private readonly ILogger m_logger;
        private readonly IMetaAttributeSerializer m_metaAttributeSerializer;
        /// <summary>
        /// Filled by LoadFromXml and copied by CalculatedSeriesDataModel.LoadFromData.
        /// </summary>
        public Dictionary<string, CalculatedSeriesInfo> Info { get; } = [];

        public ManuscriptLoadData(IApplicationInformation applicationInformation, IAccountRoleSource accountRoleSource, IDocumentStringStore documentStringStore, ILogger logger, IMetaAttributeSerializer metaAttributeSerializer)
            : base(applicationInformation, accountRoleSource, documentStringStore)
        {
            m_logger = logger;
            m_metaAttributeSerializer = metaAttributeSerializer;
        }

        public override void LoadFromXml(XElement document)
        {
            var element = document;

            // Only a CalculatedSeries root in the calculated-series namespace is accepted;
            // anything else throws before any content is read.
            if (element.Name != CalculatedSeriesXmlNamespace + "CalculatedSeries")
            {
                throw new ElementNotFoundException(string.Format(CultureInfo.InvariantCulture, "The element {0} could not be found. ", CalculatedSeriesXmlNamespace + "CalculatedSeries"));
            }

            base.LoadFromXml(element);

            var exposedSeriesList = element.ElementOrThrow(ExposedSeriesListName);
            foreach (var exposedSeries in exposedSeriesList.Elements(ExposedSeriesName))
            {
                var analysisId = (Guid)exposedSeries.ElementOrThrow(AnalysisIdName);
                var channelId = (string)exposedSeries.ElementOrThrow(ChannelIdName);
                var metaElement = exposedSeries.ElementOrThrow(MetaName);
                // Database is seeded before the stored attributes are read in, so it is present on
                // every loaded series.
                var metaAttributes = new MetaAttributeCollection { { "Database", "Calculated in-house" } };
                m_metaAttributeSerializer.LoadFromXml(metaAttributes, metaElement, false, SeriesSerializer.SeriesNamespace); 

                // PrimName is taken from the meta block if present, else from the PrimName
                // element, and then added to the attributes; EntityType defaults to TimeSeries.
                if (!metaAttributes.TryGetFirstValue("PrimName", out string primaryName))
                {
                    primaryName = (string)exposedSeries.Element(PrimName)!;
                    metaAttributes.Add("PrimName", primaryName);
                }
                if (!metaAttributes.TryGetFirstValue("EntityType", out string _))
                {
                    metaAttributes.Add("EntityType", "TimeSeries");
                }

                // Checked after the fallback, since the PrimName element may be absent too.
                if (primaryName is null)
                {
                    throw new InvalidOperationException($"No primary name found for calculated series.");
                }

                // Made read-only before the stored entity starts sharing it.
                metaAttributes.MakeReadOnly();

                // For example "a:b:c:d:Name" gives five parts and the key "Name"; any other count
                // is logged and skipped. A repeated key keeps the last entry, as saving does.
                var parts = primaryName.Split(StringConstants.ColonSeparator);
                if (parts.Length != 5)
                {
                    m_logger.LogWarning($"Found calculated series ID that does not contain 4 parts: '{primaryName}' Ignored.");
                }
                else
                {
                    Info[parts[4]] = new CalculatedSeriesInfo(analysisId, channelId, new BasicEntity(primaryName, "TimeSeries", metaAttributes));
                }
            }
        }
    }
}
