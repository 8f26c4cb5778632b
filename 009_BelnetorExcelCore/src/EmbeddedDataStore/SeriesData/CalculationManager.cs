/*
 * Builds the analysis graph of a manuscript data model from a data store definition. A series-list
 * analysis is always the root, and a rate-of-change analysis is added after it when any entity has
 * an active rate-of-change setting; that analysis then becomes the primary one, and otherwise the
 * series list is. Each non-blank entity gets a top-level series-list channel. It may also get a
 * child channel under the rate-of-change analysis. The series-list channel id is written back to
 * the entity, where ProcessedCalculationTask later uses it to find that entity's calculated
 * result.
 */
using System;
using System.Linq;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Analytics.Analyses.RateOfChange;
namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{
    public class CalculationManager : ICalculationManager
    {
        private readonly ILogger m_logger;
        private readonly IConverter m_converter;

        public CalculationManager(ILogger logger, IConverter converter, ManuscriptDataModel dataModel)
        {
            this.m_logger = logger;
            this.m_converter = converter;
            this.ManuscriptDataModel = dataModel;
        }

        public ManuscriptDataModel ManuscriptDataModel { get; }

        public void InitializeManuscriptDataModel(IDataStoreDefinition dataStoreDefinition)
        {
            // The root analysis must be in the model before the rate-of-change analysis, because
            // that one is inserted after the root's Id.
            var seriesListAnalysisProperties = ZallaRen.Analytics.Document.DataModel.CreateNewAnalysis("SeriesList");
            this.ManuscriptDataModel.AddRootAnalysis(seriesListAnalysisProperties);

            AnalysisProperties rateOfChangeAnalysisProperties = null;
            if (HasRateOfChangeAnalysis(dataStoreDefinition))
            {
                rateOfChangeAnalysisProperties = ZallaRen.Analytics.Document.DataModel.CreateNewAnalysis("RateOfChange");
                this.ManuscriptDataModel.AddAnalysisAfter(seriesListAnalysisProperties.Id, new[] { rateOfChangeAnalysisProperties });
                // Making rate of change primary means CreateOutput in ProcessedCalculationTask
                // reads its results rather than the series list's.
                this.ManuscriptDataModel.PrimaryAnalysisId = rateOfChangeAnalysisProperties.Id;
            }

            var analysisProperties = new SeriesListProperties
            {
                MergeMode = dataStoreDefinition.MergeMode,
                DayMask = dataStoreDefinition.DayMask,
                Frequency = dataStoreDefinition.Frequency,
                FrequencyMode = dataStoreDefinition.FrequencyMode,
                InputProperties = new SeriesListInputProperties
                {
                    MissingValueMethod = dataStoreDefinition.MissingValueMethod,
                    ToLowerFrequencyConversionMethod = dataStoreDefinition.ToLowerFrequencyConversionMethod,
                    ToHigherFrequencyConversionMethod = dataStoreDefinition.ToHigherFrequencyConversionMethod,
                    PartialPeriodsMethod = dataStoreDefinition.PartialPeriodsToLowerConversionMethod,
                    CurrencyConversionMethod = dataStoreDefinition.CurrencyConversionMethod
                }
            };

            // A null currency, or the word "None" in any letter case, leaves Currency unset on the
            // series-list properties.
            if (dataStoreDefinition.Currency != null && !dataStoreDefinition.Currency.Equals("None", StringComparison.OrdinalIgnoreCase))
            {
                analysisProperties.Currency = dataStoreDefinition.Currency;
            }

            seriesListAnalysisProperties.StoreNestedRecord(analysisProperties, this.m_converter);

            // Blank entities get no channel and their AnalysisChannelId is left untouched; the
            // output matching gives them a blank channel instead.
            foreach (var entity in dataStoreDefinition.Entities)
            {
                if (!entity.IsBlank)
                {
                    var seriesListChannelProperties = new SeriesListChannelProperties
                    {
                        SeriesExpression = entity.ToSeriesExpressionWithRevision()
                    };

                    var channelProperties = StoreChannelSettings(
                        seriesListChannelProperties,
                        parentChannel: null,
                        propertyStore: seriesListAnalysisProperties,
                        document: this.ManuscriptDataModel);

                    // The analysis can exist because another entity is active, so each entity is
                    // still checked; a Method of None gives null ChannelProperties, fails the
                    // pattern and adds no child channel.
                    if (rateOfChangeAnalysisProperties != null && entity.RateOfChangeAnalysis.ChannelProperties is object rateOfChangeChannelProperties)
                    {
                        if (this.m_logger.IsDebugEnabled)
                        {
                            this.m_logger.LogDebug($"Rate of change analysis added. Entity={entity.PrimaryName}, ChannelId={channelProperties.Id}");
                        }

                        // The series-list channel is passed as parent, so the rate-of-change
                        // channel is created with that channel's Id as its parent.
                        this.StoreChannelSettings(rateOfChangeChannelProperties, channelProperties, rateOfChangeAnalysisProperties, this.ManuscriptDataModel);
                    }

                    entity.AnalysisChannelId = channelProperties.Id;
                }
            }

            // After the loop this pushes the root analysis into the model again, which matters
            // when there were no non-blank entities and StoreChannelSettings never ran.
            this.ManuscriptDataModel.UpdateManuscriptProperties(seriesListAnalysisProperties);

            // Guid.Empty here means the rate-of-change branch did not run, so the series list
            // becomes the primary analysis.
            if (this.ManuscriptDataModel.PrimaryAnalysisId.Equals(System.Guid.Empty))
            {
                this.ManuscriptDataModel.PrimaryAnalysisId = seriesListAnalysisProperties.Id;
            }
        }

        /// <summary>
        /// True when at least one entity's rate-of-change method is not None; an empty entity list
        /// gives false.
        /// </summary>
        public static bool HasRateOfChangeAnalysis(IDataStoreDefinition dataStoreDefinition)
        {
            return dataStoreDefinition.Entities.Where(entity => entity.RateOfChangeAnalysis.IsActive).Any();
        }

        /// <summary>
        /// A scale factor of zero means no scaling; any other value, negative included, counts.
        /// Rescale uses the factor as a power of ten.
        /// </summary>
        public static bool HasScalingApplied(IDataStoreDefinition dataStoreDefinition)
        {
            return dataStoreDefinition.Entities.Where(entity => entity.ScaleSetting.ScaleFactor != 0).Any();
        }

        /// <summary>
        /// Creates a channel holder, either top-level or as a child of parentChannel's Id, and
        /// stores the settings object in it through the converter. It attaches the holder to the
        /// analysis and pushes that analysis into the document. The holder is returned so its Id
        /// can serve as a parent or as the entity's channel id.
        /// </summary>
        private AnalysisChannelProperties StoreChannelSettings(object channelProperties, AnalysisChannelProperties parentChannel, AnalysisProperties propertyStore, ManuscriptDataModel document)
        {
            var cpHolder = (parentChannel == null) ? ManuscriptPropertiesBase.CreateChannelProperties() : ManuscriptPropertiesBase.CreateChannelProperties(parentChannel.Id);
            cpHolder.StoreRecord(channelProperties, this.m_converter);
            propertyStore.StoreChannelProperties(cpHolder);
            document.UpdateManuscriptProperties(propertyStore);
            return cpHolder;
        }
    }
}
