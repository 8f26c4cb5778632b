/*
 * Builds the base64-encoded JSON resources needed to publish a chart from a manuscript model.
 * GetResourcesFromStrippedModel first calculates the model, then resolves collectors from the
 * Unity container and reads them only after that calculation. It writes each collector into its
 * own child of an EmbeddedData XML element, and writes the model itself into an EmbeddedDocument
 * element. Both XML strings and the cached chart result, plus an optional thumbnail, go through
 * ToResource into a dictionary keyed by names derived from the resource id.
 */
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using Unity;

using ListPropsAlias = ZallaRen.AnalyticsProperties.Lists.MyListProperties;
using EntityCollector = ZallaRen.AnalyticsProperties.ContainerUtilities.CollectingEntityLoader;
using ListCollector = ZallaRen.AnalyticsProperties.ContainerUtilities.MyListCatalogCollector;
using def = ZallaRen.AnalyticsProperties.ContainerUtilities.FunctionKey;
using JsonConfiguratorProvider = ZallaRen.AnalyticsProperties.Services.JsonConverters.WriteJsonConfigurator;
using Cache = ZallaRen.AnalyticsProperties.ContainerUtilities.StrongReferenceCache;
using CalculatedSeriesRepository = ZallaRen.AnalyticsProperties.ContainerUtilities.CollectingCalculatedSeriesRepository;
using SeriesCollector = ZallaRen.AnalyticsProperties.ContainerUtilities.CollectingInHouseSeriesCatalog;
using SearchResultCollector = ZallaRen.AnalyticsProperties.ContainerUtilities.CollectingSearchResultDataDownloadController;
using FunctionCollector = ZallaRen.AnalyticsProperties.ContainerUtilities.CollectingFunctionProviderSource;
using HashPair = System.ValueTuple<string, System.Collections.Generic.HashSet<string>>;
using SearchResult = System.ValueTuple<ZallaRen.Communication.Download.DownloadItemInformation, ZallaRen.Communication.Search.SearchResultCollection>;


namespace ZallaRen.AnalyticsProperties.Services.ChartResourceFactory
{
    public abstract class ChartResourceFactoryBase {

        /// <summary>
        /// Every element and most attributes built here are qualified with this namespace. The
        /// calculated-series attributes instead use CalculatedSeriesDataModel's namespace.
        /// </summary>
        public static readonly XNamespace PublishedAssetXmlNamespace = "http://schemas.vendor.example/2025/publishedasset";
        protected readonly IErrorSink m_errorSink;
        protected readonly ILogger m_logger;
        /// <summary>
        /// Built in the constructor and used by ToResource for every resource, so all resources
        /// share one JSON configuration.
        /// </summary>
        protected readonly JsonSerializerOptions m_options;

        private readonly IConverter m_converter;

        /// <summary>
        /// Stores the collaborators, builds the JSON options once and keeps the container, which
        /// every later Resolve call goes through.
        /// </summary>
        public ChartResourceFactoryBase(IErrorSink errorSink, IConverter converter,
            ILogger logger, IUnityContainer container) {

			m_errorSink = errorSink;
			m_logger = logger;
			// The options are created and then configured before any serialization can use them.
			m_options = JsonConfiguratorProvider.CreateOptions();
			JsonConfiguratorProvider.Configure(m_options);
            m_converter = converter;
            Container = container;
		}

        public async Task<Dictionary<string, string>> GetResourcesFromStrippedModel(
            ManuscriptDataModel model,
            Guid presentationId,
            string resourceId,
            byte[] thumbnail) {

            IUnityContainer container = Container;

            // A fresh calculation context with a default token, which cannot be canceled. The
            // calculation must finish before GetCalculationResult is read below for the root
            // analysis and for the presentation.
            await model.CalculateAsync(new CalculationContext(), cancellationToken: new System.Threading.CancellationToken()).ConfigureAwait(false);

            EntityCollector entityCollector = container.Resolve<EntityCollector>();

            // The entity download loop runs only when the root analysis has at least one list or
            // list item variable; otherwise the collector is used as it stands.
            if (model.GetCalculationResult(model.AnalysisTreeRoot.AnalysisId).VariableLookup.Values.Any(
                v => v is ListVariable || v is ListItemVariable)) {

                // Repeats until a full pass adds no entities. Starting at 0 means that if
                // EntitiesCount is already 0 the body never runs. Example: the count is 5, a pass
                // downloads more and it becomes 8, so another pass runs; if it stays 8, the loop
                // ends.
                int previousCount = 0;
                while (previousCount != entityCollector.EntitiesCount) {
                    previousCount = entityCollector.EntitiesCount;

                    // ToList iterates over a copy of the category-to-names map while downloads run
                    // against the same collector.
                    foreach ((string category, HashSet<string> names) in entityCollector.DynamicExpressionEntities.ToList()) {
                        // Each category is awaited in turn, with one item request per name built
                        // from the name alone.
                        await Task.WhenAll(entityCollector.DownloadEntitiesAndDeserializeAsync(
                            names.Select(n => new ItemRequest(new ItemIdentifier(name: n))).ToList(),
                            category: category)).ConfigureAwait(continueOnCapturedContext: false);
                    }
                }
            }

            ListCollector listCollector = container.Resolve<ListCollector>();
            Cache cache = container.Resolve<Cache>();


            XElement root = new XElement(PublishedAssetXmlNamespace + "EmbeddedData");

            // Loaded once here because CreateCalculatedSeries needs it to build each series
            // prefix.
            IProviderConfiguration providerConfiguration = await container.Resolve<IProviderConfigurationSource>().LoadConfiguration().ConfigureAwait(continueOnCapturedContext: false);
            // The children are added in this fixed order: Files, InputEntities, InHouseSeries,
            // CalculatedSeries, Lists, Entities, SearchEntities, Functions, Clock.
            root.Add(await CreateFileElement(container, CollectFilesToEmbed()).ConfigureAwait(continueOnCapturedContext: false));
            root.Add(CreateInputEntities(entityCollector));
            root.Add(CreateInHouseSeries(container.Resolve<ISeriesSerializer>(), container.Resolve<SeriesCollector>()));
            root.Add(await CreateCalculatedSeries(providerConfiguration: providerConfiguration, cache: container.Resolve<CalculatedSeriesRepository>().Cache).ConfigureAwait(continueOnCapturedContext: false));
            root.Add(CreateInputLists(listCollector, m_converter));
            root.Add(CreateEntitiesElement(container.Resolve<IEntityDefinitionCollectionSource>()));
            root.Add(CreateSearchEntitiesElement(container.Resolve<SearchResultCollector>().Items));
            root.Add(CreateFunctionsElement(container.Resolve<FunctionCollector>().Items));
            root.Add(CreateClockElement());

            // The whole embedded-data tree becomes one string, which is later wrapped in
            // AssetInput.
            string osgBlob = new XDocument(root).ToString();

            XElement documentRoot = new XElement(PublishedAssetXmlNamespace + "EmbeddedDocument");
            // The model's own XML sits inside a Document element under EmbeddedDocument.
            documentRoot.Add(new XElement(PublishedAssetXmlNamespace + "Document", model.SaveToXmlElement()));

            string documentBlob = new XDocument(documentRoot).ToString();
            // The chart resource is built from this presentation's cached result at position 0.
            ReadOnlyCalculationResult result = model.GetCalculationResult(presentationId);

            // The document, input and chart entries are always present; their keys come from
            // extension methods on resourceId.
            Dictionary<string, string> parameterDictionary = new Dictionary<string, string>()
            {
                {
                    resourceId.DocumentResource(),
                    ToResource(obj: new AssetDocument(documentBlob))
                },
                {
                    resourceId.InputResource(),
                    ToResource(obj: new AssetInput(Content: osgBlob))
                },
                {
                    resourceId.ChartResource(),
                    ToResource(
                        obj: ChartResourceChart.FromCachedResult(position: 0, result: result))
                }
            };

            // The thumbnail entry is added only when bytes are given, and it goes through the same
            // JSON-then-base64 path as the other entries.
            if (thumbnail != null) {
                parameterDictionary[resourceId.ThumbnailResource()] = ToResource(obj: thumbnail);
            }

            return parameterDictionary;
        }

        protected string ToResource<T>(T obj) {
            // Serializes with the shared options, takes the UTF-8 bytes and base64-encodes them.
            // Example: if obj serializes to "ab" with its quotes, that is 4 bytes, giving
            // "ImFiIg==".
            return Convert.ToBase64String(inArray: Encoding.UTF8.GetBytes(s: JsonSerializer.Serialize(value: obj, options: m_options)));
        }

        protected IUnityContainer Container { get; }

        private static XElement CreateEntitiesElement(IEntityDefinitionCollectionSource entityCollectionSource) {
            XElement entities = new XElement(PublishedAssetXmlNamespace + "Entities");

            // The definition collection writes its XML directly into the supplied Entities
            // element.
            entityCollectionSource.EntityDefinitionCollection.SaveToXml(entities);

            return entities;
        }

        private static XElement CreateClockElement() {
            XElement clock = new XElement(PublishedAssetXmlNamespace + "Clock");
            // Records the local time of publishing, written by XAttribute in XML date-time format.
            clock.Add(new XAttribute(PublishedAssetXmlNamespace + "Now", DateTime.Now));

            return clock;
        }

        private static XElement CreateFunctionsElement(
            IEnumerable<(def key, ParsedFunction parsedFunction)> functions) {

            XElement result = new XElement(PublishedAssetXmlNamespace + "Functions");

            // Each function produces one Function element. Name, parameter count, description and
            // expression are always written.
            foreach ((def key, ParsedFunction parsedFunction) in functions) {

                XElement e = new XElement(PublishedAssetXmlNamespace + "Function");
                // The SourceId attribute is left out entirely when the key has none.
                if (key.SourceId != null) {
                    e.Add(new XAttribute(PublishedAssetXmlNamespace + "SourceId", key.SourceId));
                }

                e.Add(new XAttribute(PublishedAssetXmlNamespace + "Name", key.Name));
                e.Add(new XAttribute(PublishedAssetXmlNamespace + "ParameterCount", key.ParameterCount));
                e.Add(new XAttribute(PublishedAssetXmlNamespace + "Description", parsedFunction.Definition.Description));
                e.Add(new XAttribute(PublishedAssetXmlNamespace + "Expression", parsedFunction.Definition.Expression));

                result.Add(e);
            }

            return result;
        }

        private static XElement CreateSearchEntitiesElement(
            IEnumerable<SearchResult> searchResults) {
            XElement result = new XElement(PublishedAssetXmlNamespace + "SearchEntities");

            // Each search result gives one SearchEntity carrying the download item's Id and cache
            // policy name, and every entity of its collection is saved inside that element.
            foreach ((DownloadItemInformation itemInformation, SearchResultCollection searchResultCollection) in searchResults) {

                XElement element = new XElement(PublishedAssetXmlNamespace + "SearchEntity");
                element.Add(new XAttribute(PublishedAssetXmlNamespace + "Id", itemInformation.Id));
                element.Add(new XAttribute(PublishedAssetXmlNamespace + "CachePolicyName", itemInformation.CachePolicyName));

                foreach (EntityData data in searchResultCollection) {
                    data.SaveAllToXml(rootElement: element);
                }

                result.Add(element);
            }

            return result;
        }

        /// <summary>
        /// The two fixed configuration paths whose XML is embedded under Files.
        /// </summary>
        private static List<string> CollectFilesToEmbed() {
            return new List<string>(2) {
                @"/client/config/EntityDictionary.xml",
                @"/client/config/FileRepositoryConfiguration.xml"
            };
        }

        private static async Task<XElement> CreateFileElement(IUnityContainer container, IEnumerable<string> files) {
            FileLoader fileLoader = container.Resolve<FileLoader>();
            XElement filesElement = new XElement(PublishedAssetXmlNamespace + "Files");

            foreach (string fileName in files) {
                // Each file is requested with DownloadIfExpired, so a cached copy is used unless
                // it has expired. Files are fetched one after another.
                DownloadResult<XDocument> fileContentResult = await fileLoader.DownloadXmlFileAsync(
                    fileName: fileName, cachePreference: CachePreference.DownloadIfExpired, $"config.general").ConfigureAwait(continueOnCapturedContext: false);

                // The downloaded document's root element becomes the child of File, and the Name
                // attribute records the path it came from.
                XElement fileElement = new XElement(PublishedAssetXmlNamespace + "File",
                    fileContentResult.Data.Root);
                fileElement.Add(new XAttribute(PublishedAssetXmlNamespace + "Name", fileName));

                filesElement.Add(fileElement);
            }

            return filesElement;
        }

        private static XElement CreateInputEntities(EntityCollector loader) {
            XElement result = new XElement(PublishedAssetXmlNamespace + "InputEntities");

            // Sorted by name, then by isCalculated with false before true. DistinctBy then keeps
            // the first tuple per PrimaryName. Example: two tuples named "a" sharing a
            // PrimaryName, one calculated and one not, keep only the non-calculated one. Each kept
            // entity is saved with payload and histories.
            foreach ((_, _, EntityData entity) in loader.Entities.OrderBy(t => t.name).ThenBy(t => t.isCalculated).DistinctBy(e=>e.entityData.PrimaryName)) {
                entity.SaveAllToXmlIncludingPayload(rootElement: result, saveHistories: true);
            }

            return result;
        }

        private static XElement CreateInHouseSeries(ISeriesSerializer seriesSerializer, SeriesCollector loader) {
            XElement result = new XElement(PublishedAssetXmlNamespace + "InHouseSeries");

            // Uses the same ordering and de-duplication as the input entities, keyed on the series
            // PrimaryName. Each series is saved with history, payload, non-calculated range and
            // dirty state.
            foreach ((_, _, Series series) in loader.Series.OrderBy(t => t.name).ThenBy(t => t.isCalculated).DistinctBy(e => e.series.PrimaryName)) {
                result.Add(seriesSerializer.SaveToXml(series, saveHistory: true, savePayload: true, saveNonCalcRange: true, saveDirty: true));
            }

            return result;
        }

        private static async Task<XElement> CreateCalculatedSeries(IProviderConfiguration providerConfiguration, Dictionary<Mri, ICalculatedSeriesDataModel> cache) {
            XElement result = new XElement(PublishedAssetXmlNamespace + "CalculatedSeries");
            try {
                foreach ((Mri path, ICalculatedSeriesDataModel data) in cache) {
                    // Example: a definition prefix "abc" and a path whose file name without
                    // extension is "Data" give "ih:mb:abc:data:". Only the file-name part is
                    // lowercased.
                    string seriesPrefix = "ih:mb:" + providerConfiguration.DefinitionFromPath(path).SeriesPrefix + ":" + path.FileNameWithoutExtension.ToLowerInvariant() + ":";

                    // The saved document's root is reused as the child element. Path and
                    // SeriesPrefix are added so each entry records where it came from and which
                    // prefix it was saved with.
                    XElement element = (await data.SaveToXmlDocument(seriesPrefix: seriesPrefix).ConfigureAwait(continueOnCapturedContext: false)).Root;
                    element.Add(new XAttribute(CalculatedSeriesDataModel.CalculatedSeriesXmlNamespace + "Path", path.ToString()));
                    element.Add(new XAttribute(CalculatedSeriesDataModel.CalculatedSeriesXmlNamespace + "SeriesPrefix", seriesPrefix));

                    result.Add(element);
                }
            } catch (Exception ex) {
                throw new InvalidOperationException("Failed to load calculated series", ex);
            }

            return result;
        }

        private static XElement CreateInputLists(ListCollector loader, IConverter converter) {
            // An AnalysisProperties with an empty id serves only as a holder; each list becomes a
            // channel named after the list, stored in name order.
            AnalysisProperties analysisProperties = new AnalysisProperties(Guid.Empty);

            foreach ((string name, ListPropsAlias properties) in loader.Lists.OrderBy(t => t.name)) {
                AnalysisChannelProperties channelProperties = AnalysisChannelProperties.CreateChannelProperties(name);
                channelProperties.StoreNestedRecord(properties, converter, null);

                analysisProperties.StoreChannelProperties(channelProperties);
            }

            // Only the serialized manuscript property store goes inside the Lists element.
            return new XElement(PublishedAssetXmlNamespace + "Lists", AnalysisProperties.SerializeAnalysisProperties(analysisProperties.ManuscriptPropertyStore, converter));
        }
    }
}
