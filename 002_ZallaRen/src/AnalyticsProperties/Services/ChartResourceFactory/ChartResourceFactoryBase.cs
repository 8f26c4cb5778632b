/*
 * Builds the base64-encoded JSON resources for a published chart from a manuscript data model.
 * GetResourcesFromStrippedModel first runs the model's calculation. It then resolves collecting
 * services from the Unity container and downloads entities referenced by lists and their parents.
 * When the root analysis uses list variables, it keeps fetching dynamically discovered entities
 * until a pass adds none. Everything gathered is written as child elements of an EmbeddedData XML
 * tree, the model goes into a separate EmbeddedDocument tree, and the presentation's cached
 * calculation result becomes the chart resource. Every resource passes through ToResource with one
 * shared options instance, which by default is read-only and warmed up.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.ContainerUtilities;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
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
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;
using Unity;

namespace ZallaRen.AnalyticsProperties.Services.ChartResourceFactory
{
	/// <summary>
	/// Represents a class that creates the typically platform independent "unattended" chart resources.
	/// </summary>
	/// <remarks>
	/// The resource formats that this class creates are not yet stable and should only be used internally.
	/// </remarks>
	public abstract class ChartResourceFactoryBase
	{
		/// <summary>
		/// XML namespace applied to every element and attribute of the embedded data and embedded
		/// document trees.
		/// </summary>
		public static readonly XNamespace PublishedAssetXmlNamespace = "http://schemas.example/2025/publishedasset";
		/// <summary>
		/// Created once per process and reused by every instance whose constructor receives no
		/// options.
		/// </summary>
		private static readonly JsonSerializerOptions DefaultOptions = CreateDefaultOptions();
		private readonly IConverter m_converter;
		protected readonly IErrorSink m_errorSink;
		protected readonly ILogger m_logger;
		/// <summary>
		/// Options used by ToResource: either the caller's or the shared DefaultOptions.
		/// </summary>
		protected readonly JsonSerializerOptions m_options;

		/// <summary>
		/// No argument is checked; only a null options falls back to DefaultOptions.
		/// </summary>
		public ChartResourceFactoryBase(IErrorSink errorSink, IConverter converter, ILogger logger, IUnityContainer container, JsonSerializerOptions options = null)
		{
			m_errorSink = errorSink;
			m_logger = logger;
			m_options = options ?? DefaultOptions;
			m_converter = converter;
			Container = container;
		}

		/// <summary>
		/// Returns three entries keyed by ids derived from resourceId, plus a thumbnail entry when
		/// one is given. Every await passes CancellationToken.None, so once started the work cannot
		/// be cancelled.
		/// </summary>
		public async Task<Dictionary<string, string>> GetResourcesFromStrippedModel(ManuscriptDataModel model, Guid presentationId, string resourceId, byte[] thumbnail, EntityDownloadReason entityDownloadReason)
		{
			IUnityContainer container = Container;
			// The calculation finishes before any collector is resolved and read below, so their
			// contents are read after this run.
			CalculationResultSnapshot snapshot = await model.CalculateAsync(new CalculationContext(CachePreference.DownloadIfExpired, entityDownloadReason), CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
			CollectingEntityLoader entityCollector = container.Resolve<CollectingEntityLoader>();
			MyListCatalogCollector listCollector = container.Resolve<MyListCatalogCollector>();
			// Channel identifiers of every collected list, with nulls dropped, are downloaded
			// under the "TimeSeries" namespace.
			var enitiesInLists = listCollector.Lists.SelectMany(l => l.Item2.Channels.Select(c => c.ActualIdentifier)).WhereNotNull();
			await Task.WhenAll(entityCollector.DownloadEntitiesAndDeserializeAsync(enitiesInLists.Select(n => new ItemRequest(n, null)).ToList(), "TimeSeries", false, CachePreference.DownloadIfExpired, CancellationToken.None))
				.ConfigureAwait(continueOnCapturedContext: false);

			// Parents of the collected lists are loaded as well; lists without a parent are
			// skipped.
			var listParents = listCollector.Lists.Select(l => l.Item2.Parent).WhereNotNull();
			await listCollector.LoadLists(listParents, CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);

			// Only the root analysis's variables are checked; a list or list-item variable
			// triggers the dynamic entity loop.
			bool anyListDependencies = snapshot.Results[model.AnalysisTreeRoot.AnalysisId]
				.VariableLookup.Values.Any(v => v is ListVariable or ListItemVariable);

			if (anyListDependencies)
			{
				using IDisposable ___ = EntityDownloadContext.SetReason(entityDownloadReason);

				// Fixed-point loop: each pass downloads the entities of every dynamic-expression
				// namespace and stops when the count no longer grows, e.g. 0→12, 12→15, 15→15 ends
				// after three passes. If the collector already holds zero entities, the loop never
				// runs.
				int previousCount = 0;
				while (previousCount != entityCollector.EntitiesCount)
				{
					previousCount = entityCollector.EntitiesCount;
					// ToList iterates a copy of the pairs, so downloads within the pass do not
					// disturb the enumeration.
					foreach ((string ns, HashSet<string> loadpath) in entityCollector.DynamicExpressionEntities.ToList())
					{
						await Task.WhenAll(entityCollector.DownloadEntitiesAndDeserializeAsync(loadpath.Select(n => new ItemRequest(new ItemIdentifier(n), null)).ToList(), ns, false, CachePreference.DownloadIfExpired, CancellationToken.None))
							.ConfigureAwait(continueOnCapturedContext: false);
					}
				}
			}

			container.Resolve<StrongReferenceCache>();

			var analysisFile = new XElement(PublishedAssetXmlNamespace + "EmbeddedData");
			// Provider configuration maps each calculated series path to its directory definition
			// in CreateCalculatedSeries.
			IProviderConfiguration providerConfiguration = await (container.Resolve<IProviderConfigurationSource>().LoadConfiguration()).ConfigureAwait(continueOnCapturedContext: false);
			// Child elements appear in the XML in this fixed order; the two awaited builders
			// finish before the element is assembled.
			analysisFile.Add(
				await CreateFileElement(container, CollectFilesToEmbed()).ConfigureAwait(continueOnCapturedContext: false),
				CreateInputEntities(entityCollector),
				CreateInHouseSeries(container.Resolve<ISeriesSerializer>(), container.Resolve<CollectingInHouseSeriesCatalog>()),
				await CreateCalculatedSeries(providerConfiguration, container.Resolve<CollectingCalculatedSeriesRepository>().Cache).ConfigureAwait(continueOnCapturedContext: false),
				CreateInputLists(listCollector, m_converter),
				CreateEntitiesElement(container.Resolve<IEntityDefinitionCollectionSource>()),
				CreateSearchEntitiesElement(container.Resolve<CollectingSearchResultDataDownloadController>().Items),
				CreateFunctionsElement(container.Resolve<CollectingFunctionProviderSource>().Items),
				CreateClockElement()
				);

			string embeddedDataAsString = new XDocument(analysisFile).ToString();

			var documentFile = new XElement(PublishedAssetXmlNamespace + "EmbeddedDocument");
			documentFile.Add(new XElement(PublishedAssetXmlNamespace + "Document", model.SaveToXmlElement()));
			string embeddedDocumentAsString = new XDocument(documentFile).ToString();

			// Results of the presentation itself, not the analysis root, become the chart
			// resource, stored under index 0.
			ReadOnlyCalculationResult result = snapshot.Results[presentationId];

			var dictionary = new Dictionary<string, string>
			{
				{ resourceId.DocumentResource(), ToResource(new AssetDocument(embeddedDocumentAsString)) },
				{ resourceId.InputResource(), ToResource(new AssetInput(embeddedDataAsString)) },
				{ resourceId.ChartResource(), ToResource(ChartResourceChart.FromCachedResult(0, result)) }
			};

			// A null thumbnail just leaves the thumbnail key out of the dictionary.
			if (thumbnail != null)
			{
				dictionary[resourceId.ThumbnailResource()] = ToResource(thumbnail);
			}

			return dictionary;
		}

		/// <summary>
		/// Serializes to JSON with m_options, encodes as UTF-8 and then base64. A byte[] argument
		/// is written by System.Text.Json as a quoted base64 string, so the thumbnail is base64
		/// inside JSON inside base64.
		/// </summary>
		public string ToResource<T>(T obj)
		{
			return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JsonSerializer.Serialize(obj, m_options)));
		}

		protected static void WarmUp(JsonSerializerOptions options)
		{
			// While the serializer avoids regenerating the serialization logic for any given type, the lookup is still charged for every single invokation.
			// To remove that overhead, we cache the library wide type resolvers for the supported types globally, as soon as we have created any options instance at all.
			options.GetTypeInfo(typeof(ChartResourceChart));
			options.GetTypeInfo(typeof(AssetDocument));
			options.GetTypeInfo(typeof(AssetInput));
			options.GetTypeInfo(typeof(byte[]));
			options.GetTypeInfo(typeof(Dictionary<string, string>));
		}

		/// <summary>
		/// Container from which all collectors and services used by GetResourcesFromStrippedModel
		/// are resolved.
		/// </summary>
		protected IUnityContainer Container { get; }

		private static JsonSerializerOptions CreateDefaultOptions()
		{
			var options = WriteJsonConfigurator.CreateOptions();
			// populateMissingResolver adds the default reflection resolver when none is
			// configured, and the options become immutable so one instance can be shared across
			// instances and threads.
			options.MakeReadOnly(populateMissingResolver: true);

			WarmUp(options);
			return options;
		}

		private static XElement CreateEntitiesElement(IEntityDefinitionCollectionSource entityCollectionSource)
		{
			var result = new XElement(PublishedAssetXmlNamespace + "Entities");

			// Writes the whole entity definition collection as children of the Entities element.
			entityCollectionSource.EntityDefinitionCollection.SaveToXml(result);

			return result;
		}

		private static XElement CreateClockElement()
		{
			var result = new XElement(PublishedAssetXmlNamespace + "Clock");

			// Local time of asset creation, written as an attribute of the Clock element.
			result.Add(new XAttribute(PublishedAssetXmlNamespace + "Now", DateTime.Now));

			return result;
		}

		private static XElement CreateFunctionsElement(IEnumerable<(FunctionKey Key, ParsedFunction PartsedFunction)> functions)
		{
			var result = new XElement(PublishedAssetXmlNamespace + "Functions");

			foreach ((FunctionKey Key, ParsedFunction PartsedFunction) function in functions)
			{
				FunctionKey key = function.Key;
				ParsedFunction parsedFunction = function.PartsedFunction;
				var functionElement = new XElement(PublishedAssetXmlNamespace + "Function");

				// SourceId is optional and its attribute is omitted when null. The other
				// attributes are always written, and XAttribute throws on a null value, so a null
				// name, description or expression fails the whole build.
				if (key.SourceId != null)
				{
					functionElement.Add(new XAttribute(PublishedAssetXmlNamespace + "SourceId", key.SourceId));
				}
				functionElement.Add(new XAttribute(PublishedAssetXmlNamespace + "Name", key.Name));
				functionElement.Add(new XAttribute(PublishedAssetXmlNamespace + "ParameterCount", key.ParameterCount));
				functionElement.Add(new XAttribute(PublishedAssetXmlNamespace + "Description", parsedFunction.Definition.Description));
				functionElement.Add(new XAttribute(PublishedAssetXmlNamespace + "Expression", parsedFunction.Definition.Expression));

				result.Add(functionElement);
			}

			return result;
		}

		private static XElement CreateSearchEntitiesElement(IEnumerable<(DownloadItemInformation DownloadItem, SearchResultCollection SearchResults)> searchResults)
		{
			var result = new XElement(PublishedAssetXmlNamespace + "SearchEntities");
			foreach ((DownloadItemInformation DownloadItem, SearchResultCollection SearchResults) searchResult in searchResults)
			{
				DownloadItemInformation downloadItem = searchResult.DownloadItem;
				SearchResultCollection searchResultCollection = searchResult.SearchResults;
				var searchElement = new XElement(PublishedAssetXmlNamespace + "SearchEntity");
				// Each search is identified by its download item id and cache policy name,
				// followed by its saved entity data.
				searchElement.Add(new XAttribute(PublishedAssetXmlNamespace + "Id", downloadItem.Id));
				searchElement.Add(new XAttribute(PublishedAssetXmlNamespace + "CachePolicyName", downloadItem.CachePolicyName));

				foreach (IEntityData entityData in searchResultCollection)
				{
					((EntityData)entityData).SaveAllToXml(searchElement);
				}

				result.Add(searchElement);
			}

			return result;
		}

		private static List<string> CollectFilesToEmbed()
		{
			// The two fixed configuration files embedded in every asset, in this order.
			var files = new List<string>(2) { @"/client/config/EntityDictionary.xml", @"/client/config/FileRepositoryConfiguration.xml" };

			return files;
		}

		private static async Task<XElement> CreateFileElement(IUnityContainer container, IEnumerable<string> files)
		{
			var fileLoader = container.Resolve<IFileLoader>();

			var filesElement = new XElement(PublishedAssetXmlNamespace + "Files");
			foreach (string fileName in files)
			{
				// Files are downloaded one after another from the "config.general" cache, using
				// the DownloadIfExpired preference.
				DownloadResult<XDocument> downloadResult = await fileLoader.DownloadXmlFileAsync(fileName, CachePreference.DownloadIfExpired, "config.general").ConfigureAwait(continueOnCapturedContext: false);

				// Each file's root element is wrapped in a File element tagged with the requested
				// path.
				var fileElement = new XElement(PublishedAssetXmlNamespace + "File", downloadResult.Data.Root);
				fileElement.Add(new XAttribute(PublishedAssetXmlNamespace + "Name", fileName));

				filesElement.Add(fileElement);
			}

			return filesElement;
		}

		private static XElement CreateInputEntities(CollectingEntityLoader loader)
		{
			var entities = new XElement(PublishedAssetXmlNamespace + "InputEntities");

			// Sorting by source tag and then the second item before DistinctBy keeps the first
			// entity per primary name. For example, ("a", E1 named N) and ("b", E2 named N) yield
			// only E1, which also makes the output order stable.
			foreach ((string entitySourceTag, _, EntityData entityData) in loader.Entities.OrderBy(t => t.Item1).ThenBy(t => t.Item2).DistinctBy(e => e.Item3.PrimaryName))
			{
				entityData.SaveAllToXmlIncludingPayload(entities, true);
			}

			return entities;
		}

		private static XElement CreateInHouseSeries(ISeriesSerializer seriesSerializer, CollectingInHouseSeriesCatalog loader)
		{
			var result = new XElement(PublishedAssetXmlNamespace + "InHouseSeries");

			// Same ordering and de-duplication as the input entities, keyed by series primary
			// name; all four serializer flags are enabled.
			foreach ((_, _, Series series) in loader.Series.OrderBy(t => t.Item1).ThenBy(t => t.Item2).DistinctBy(s => s.Item3.PrimaryName))
			{
				result.Add(seriesSerializer.SaveToXml(series, true, true, true, true));
			}

			return result;
		}

		private static async Task<XElement> CreateCalculatedSeries(IProviderConfiguration providerConfiguration, Dictionary<Mri, ICalculatedSeriesDataModel> cache)
		{
			var result = new XElement(PublishedAssetXmlNamespace + "CalculatedSeries");

			try
			{
				foreach ((Mri path, ICalculatedSeriesDataModel calculatedSeriesDataModel) in cache)
				{
					DirectoryDefinition directoryDefinition = providerConfiguration.DefinitionFromPath(path);
					// Example: a path whose file is "Revenue.xml", in a directory with series
					// prefix "abc", gives "ih:mb:abc:revenue:"; only the file name is lower-cased.
					string seriesPrefixName = path.FileNameWithoutExtension.ToLowerInvariant();
					string seriesPrefix = "ih:mb:" + directoryDefinition.SeriesPrefix + ":" + seriesPrefixName + ":";

					XDocument save = await calculatedSeriesDataModel.SaveToXmlDocument(seriesPrefix).ConfigureAwait(continueOnCapturedContext: false);
					XElement calculatedSeriesDataModelRoot = save.Root;

					// Path and prefix are stored next to the saved model so both can be read back
					// from the embedded XML.
					calculatedSeriesDataModelRoot.Add(new XAttribute(CalculatedSeriesDataModel.CalculatedSeriesXmlNamespace + "Path", path.ToString()));
					calculatedSeriesDataModelRoot.Add(new XAttribute(CalculatedSeriesDataModel.CalculatedSeriesXmlNamespace + "SeriesPrefix", seriesPrefix));

					result.Add(calculatedSeriesDataModelRoot);
				}
			}
			catch (Exception ex)
			{
				// Any failure on any entry discards the partial element and surfaces as one
				// InvalidOperationException, with the cause as its inner exception.
				throw new InvalidOperationException("Failed to load calculated series", ex);
			}

			return result;
		}

		/// <summary>
		/// Creates an XML representation of the embedded lists used by the document.
		/// </summary>
		private static XElement CreateInputLists(MyListCatalogCollector loader, IConverter converter)
		{
			// Container with an empty id that only collects each list as a channel record for
			// serialization.
			var analysisProperties = new AnalysisProperties(Guid.Empty);
			// Lists are written in identifier order, so the output does not depend on the
			// collection order.
			foreach ((string identifier, MyListProperties listProperties) in loader.Lists.OrderBy(t => t.Item1))
			{
				var channelProperties = AnalysisProperties.CreateChannelProperties(identifier);
				foreach (ListChannelProperties channel in listProperties.Channels)
				{
					// Instead of writing an all together new deserialization method for the
					// use in published assets, we pragmatically abuse the normal list XML format
					// by having the actual channel expression in both the attribute
					// and expression of the XML. The XML attribute tends to be used during
					// configuration saving, and the XML expression is used later at loading.
					// Since we do not configure published assets, these two values are equivalent.
					channel.Expression = channel.ActualExpression;
				}

				// Each list's properties become a nested record of its channel, converted through
				// the supplied converter.
				channelProperties.StoreNestedRecord(listProperties, converter, null);
				analysisProperties.StoreChannelProperties(channelProperties);
			}

			// Only the manuscript property store is serialized, wrapped in the Lists element.
			return new XElement(PublishedAssetXmlNamespace + "Lists", AnalysisProperties.SerializeAnalysisProperties(analysisProperties.ManuscriptPropertyStore, converter));
		}
	}
}
