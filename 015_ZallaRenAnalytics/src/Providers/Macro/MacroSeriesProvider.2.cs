/*
 * Serves series, entities and source ids for macro names by parsing the name, finding and loading
 * the macro module, invoking the matching function, and turning what it returns into either a
 * document model or a redirect to another item name. Each outcome is cached under the identifier
 * resolved against the request's revision and time, together with the cache preference it was
 * produced under, and is reused when CanUse accepts that preference. A redirect is loaded through
 * the entity or series catalog. A model is announced or calculated instead, and its one
 * calculatable analysis supplies the series and meta attributes. Those follow-up steps run on the
 * foreground task scheduler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Providers.Macro.Document;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Analytics.Utils;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Entities.Macro;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Entity.Diff;
using ZallaRen.Communication.Rpc;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.FileStorage;
using ZallaRen.Providers;
using ZallaRen.Unity;
using ZallaRen.Utilities.Async;
using Unity;
using Unity.Strategies;
using Type = ZallaRen.Analytics.Providers.Macro.Types.Type;

namespace ZallaRen.Analytics.Providers.Macro
{
	public sealed class MacroSeriesProvider : SeriesProviderBase
	{
		public const string Prefix = "#";
		/// <summary>
		/// Holds MacroResult entries keyed by identifier plus revision and time; each entry carries
		/// the cache preference it was built with.
		/// </summary>
		private readonly IItemCache<ItemIdentifier, MacroResult> m_cache;
		private readonly IMacroTypeLoader m_macroTypeLoader;
		private readonly IUnityContainer m_container;
		private readonly MacroUtilities m_macroUtilities;
		private readonly IForeground m_foreground;
		private readonly Lazy<IEntityCatalog> m_entityCatalog;
		private readonly Lazy<ISeriesCatalog> m_seriesCatalog;
		/// <summary>
		/// Called once per macro run, so every execution gets its own context.
		/// </summary>
		private readonly Func<MacroExecutionContext> m_contextFactory;

		public MacroSeriesProvider(Common.Logging.ILogger logger, IItemCache<ItemIdentifier, MacroResult> cache, MacroUtilities macroUtilities, IUnityContainer container, IMacroTypeLoader macroTypeLoader, IResolver resolver, IForeground taskScheduler, Lazy<IEntityCatalog> entityCatalog, Lazy<ISeriesCatalog> seriesCatalog, Func<MacroExecutionContext> contextFactory) : base(logger)
		{
			m_cache = cache;
			m_macroUtilities = macroUtilities;
			m_macroTypeLoader = macroTypeLoader;
			m_foreground = taskScheduler;
			m_entityCatalog = entityCatalog;
			m_seriesCatalog = seriesCatalog;
			m_contextFactory = contextFactory;
			// A child container keeps the IPerDocumentResolver registration and the models
			// resolved here out of the caller's container.
			m_container = container.CreateChildContainer();
			// The adapter wraps the child container itself, so per-document resolution for models
			// made by this provider stays in this scope.
			m_container.RegisterInstance<IPerDocumentResolver>(new PerDocumentUnityContainerAdapter(m_container));
		}

		public override bool SupportsRevisions => true;
		public override string GetDocumentName(ItemRequest request)
		{
			return request.Name.Name;
		}

		protected override IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			// The Select is lazy, so each request's load starts only when the caller enumerates
			// the sequence.
			return names.Select(request => LoadSingleSeriesAsync(request.Name, calculationContext, cancellationToken));
		}
		
		public async Task<MacroResult> LoadMacroData(ItemIdentifier name)
		{
			// Access is checked before any work starts. The await below resumes on the captured
			// context because of ConfigureAwait(true), so the model is also built there.
			TaskUtilities.VerifyAccess();
			var macroResult = await LoadOrCreateCacheItem(name, null, CancellationToken.None).ConfigureAwait(true);
			// A redirect result is wrapped in a new model with a single SeriesList analysis
			// pointing at the target name. The caller therefore always receives a document, and
			// the returned result carries no primary name.
			if (macroResult.PrimaryName is { } primaryName) {
				var model = m_container.Resolve<ManuscriptDataModel>();
				var analysis = DataModel.CreateNewAnalysis("SeriesList");
				model.AddRootAnalysis(analysis);
				model.AddDataSeriesToDocument(new Framework.AnalyticsProperties.Analyses.SeriesList.SeriesListChannelProperties {
					SeriesExpression = primaryName
				}, true);
				return new MacroResult(model, null, macroResult.ErrorMessage, macroResult.CachePreference);
			}

			return macroResult;
		}


		protected override IEnumerable<Task<DownloadResult<ProviderSourceIdResult>>> LoadSeriesSourceIdsOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			return names.Select(async request =>
			{
				try
				{
					var context = MacroUtilities.ParseName(request.Name.Name);
					var macroContext = new CalculationContext(calculationContext, request.Name.Name);
					// The source id is the macro file name, found by resolving the call's
					// signature and then locating the macro that implements it.
					var (signature, _) = await m_macroUtilities.GetFunctionSignature(context, macroContext, cancellationToken).ConfigureAwait(false);
			
					var (_, _, filename, _) = await m_macroUtilities.FindMacro(signature, calculationContext.CachePreferenceOrDownloadIfExpired()).ConfigureAwait(false);
					return DownloadResult.Create(new ProviderSourceIdResult(request.Name.Name, filename), DownloadItemCacheStatus.Downloaded, null, false);
				}
				catch (FileNotFoundException e)
				{
					// A missing macro is reported as NotFound rather than as a failed download.
					Logger.LogDebug(e, $"Macro {request} not found.");
					return DownloadResult.Create(ProviderSourceIdResult.NotFound, default(DownloadItemCacheStatus), null, false);
				}
				catch (Exception e)
				{
					// Any other failure becomes a failed download that carries the original
					// exception.
					return new DownloadResult<ProviderSourceIdResult>(new DownloadException(e.Message, e));
				}
			});
		}

		protected override IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			return names.Select(request => LoadSingleEntityAsync(request.Name, calculationContext, cancellationToken));
		}

		async Task<DownloadResult<IEntity>> LoadSingleEntityAsync(ItemIdentifier item, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			try {
				var cacheItem = await LoadOrCreateCacheItem(item, calculationContext, cancellationToken).ConfigureAwait(false);
			
				if (cacheItem.PrimaryName is { } primaryName) {
					// A redirect hands off to the entity catalog. One request yields exactly one
					// task, which is why Single is used.
					return await m_entityCatalog.Value.LoadEntitiesAsync(new ItemRequest[] { primaryName }, calculationContext, cancellationToken).Single().ConfigureAwait(false);
				}

				if (cacheItem.Model is not null) {
					using (Logger.LogicalThreadStacks["Document"].Push(FormattableString.Invariant($"MacroDocument: {item.FromContext(calculationContext?.Revision, calculationContext?.Now)}"))) {
						// OnlyAnnounce makes the model announce its metadata without running a
						// full calculation.
						calculationContext = new CalculationContext(calculationContext, item.Name, item.Revision) {
							OnlyAnnounce = true
						};
						var metaAttributes = await AnnounceModel(cacheItem.Model, calculationContext).ConfigureAwait(false);
						return DownloadResult.Create(cacheItem.GetEntity(item, metaAttributes), default(DownloadItemCacheStatus), null, true);
					}
				}

				return new DownloadResult<IEntity>(new DownloadException(cacheItem.ErrorMessage));
			}
			catch (TargetInvocationException e) {
				// Exceptions raised through reflection invocation wrap the macro's real error, so
				// the inner message is surfaced when there is one.
				return new DownloadResult<IEntity>(new DownloadException(e.InnerException?.Message ?? e.Message, e));
			}
			catch (Exception e) {
				return new DownloadResult<IEntity>(new DownloadException(e.Message, e));
			}
		}

		async Task<MacroResult> LoadOrCreateCacheItem(ItemIdentifier item, CalculationContext? calculationContext, CancellationToken cancellationToken)
		{
			// Release revisions are rejected with an error result that is never stored in the
			// cache.
			if (item.Revision?.Release is not null) {
				return new MacroResult("Release is not supported");
			}
			var context = MacroUtilities.ParseName(item.Name);
			// The key and the preference are taken from the caller's context before it is replaced
			// on the next lines.
			var cacheKey = item.FromContext(calculationContext?.Revision, calculationContext?.Now);

			var cachePreference = calculationContext.CachePreferenceOrDownloadIfExpired();
			calculationContext = new CalculationContext(calculationContext, item.Name, item.Revision);			
			// AvoidCache skips the lookup, but the fresh result is still stored afterwards.
			if (cachePreference != CachePreference.AvoidCache)
			{
				var result = m_cache.LoadFromCache(cacheKey, cachePreference.Cutoff);
				// An entry is reused only when its recorded preference satisfies the current one;
				// otherwise the macro runs again.
				if (result is not null && CanUse(result.CachePreference, cachePreference))
				{
					// found in the cache
					return result;
				}
			}
			
			var (manuscriptDataModel, primaryName) = await ExecuteMacro(context, cachePreference, calculationContext, cancellationToken).ConfigureAwait(false);
			// Failures throw out of ExecuteMacro, so only successful results reach the cache, and
			// they have no error message.
			var newCacheItem = new MacroResult(manuscriptDataModel, primaryName, null, cachePreference);
			m_cache.StoreInCache(cacheKey, newCacheItem);
			return newCacheItem;
		}

		async Task<DownloadResult<Series>> LoadSingleSeriesAsync(ItemIdentifier item, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			try {
				var cacheItem = await LoadOrCreateCacheItem(item, calculationContext, cancellationToken).ConfigureAwait(false);
			
				if (cacheItem.PrimaryName is { } primaryName) {
					// A redirect loads the target through the series catalog with the caller's
					// original context.
					return await m_seriesCatalog.Value.LoadSeriesAsync(new ItemRequest[] { primaryName }, calculationContext, cancellationToken).Single().ConfigureAwait(false);
				}
				if (cacheItem.Model is not null) {
					using (Logger.LogicalThreadStacks["Document"].Push(FormattableString.Invariant($"MacroDocument: {item.FromContext(calculationContext?.Revision)}"))) {
						calculationContext = new CalculationContext(calculationContext, item.Name, item.Revision);					
						var (series, metaAttributes) = await CalculateModel(cacheItem.Model, calculationContext, cancellationToken).ConfigureAwait(false);
						var entity = cacheItem.GetEntity(item, metaAttributes);
						// The calculated observations, calendar and labels are renamed to the
						// macro name, and the meta attributes come from the entity.
						return DownloadResult.Create(new Series(item.Name, item.Name, series.Observations, series.Calendar, entity.MetaAttributes, series.Labels), default(DownloadItemCacheStatus), null, true);
					}
				}

				return new DownloadResult<Series>(new DownloadException(cacheItem.ErrorMessage));
			}
			catch (TargetInvocationException e) {
				return new DownloadResult<Series>(new DownloadException(e.InnerException?.Message ?? e.Message, e));
			}
			catch (Exception e) {
				return new DownloadResult<Series>(new DownloadException(e.Message, e));
			}
		}

		/// <summary>
		/// Returns true if the cachedPreference can be used by the new request
		/// </summary>
		private static bool CanUse(CachePreference? cachedPreference, CachePreference? currentPreference)
		{
			// A request with no preference accepts any entry, and identical preferences always
			// match. Otherwise the current cutoff must be at or before the cached one. For
			// example, a current cutoff of 5 accepts a cached cutoff of 7 but rejects a cached
			// cutoff of 3.
			if (currentPreference is null) return true;
			if (cachedPreference == currentPreference) return true;
			// if we wanted expired, and we have a cached result within the expiration window, it's good
			if (currentPreference?.Cutoff is { } cutOff && cachedPreference?.Cutoff is { } cachedCutOff && cutOff <= cachedCutOff) return true;
			return false;
		}

		Task<MetaAttributeCollection> AnnounceModel(ManuscriptDataModel model, CalculationContext calculationContext)
		{
			// Announcing is not cancellable. The continuation runs whatever the announce task's
			// outcome and reads the result from the model, not from the task.
			return model.AnnounceAsync(calculationContext, CancellationToken.None)
				.ContinueWith(_ =>
				{
					var calculationResult = FindResult(model);
					// A channel error message is turned into a DownloadException, which faults the
					// returned task.
					return calculationResult.ErrorMessage is { } error ? throw new DownloadException(error) : calculationResult.MetaAttributes;
				}, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, m_foreground.TaskScheduler);
		}


		Task<(Series, MetaAttributeCollection)> CalculateModel(ManuscriptDataModel model, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			// Unlike announcing, the calculation honours the caller's token. The continuation
			// itself is still registered with CancellationToken.None.
			return model.CalculateAsync(calculationContext, cancellationToken)
				.ContinueWith(_ =>
				{
					var calculationResult = FindResult(model);
					return calculationResult.ErrorMessage is { } error ? throw new DownloadException(error) : (calculationResult.Series, calculationResult.MetaAttributes);
				}, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, m_foreground.TaskScheduler);
		}

		private static bool CaseInsensitiveEquals(FunctionSignature s1, FunctionSignature s2)
		{
			// Function names match ignoring case, while parameters must be equal element by
			// element and in the same order.
			return s1.Name.Equals(s2.Name, StringComparison.OrdinalIgnoreCase) && s1.Parameters.SequenceEqual(s2.Parameters);
		}

		async Task<(ManuscriptDataModel? model, string? primaryName)> ExecuteMacro(MacroCallParser.SingleMacroContext context, CachePreference cachePreference, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			var (signature, arguments) = await m_macroUtilities.GetFunctionSignature(context, calculationContext, cancellationToken).ConfigureAwait(false);
			var (store, file, _, meta) = await m_macroUtilities.FindMacro(signature, cachePreference).ConfigureAwait(false);
			// The loaded type is cast directly. A null result is caught just below, while a
			// non-null result of another type makes the cast throw.
			var macroType = (ModuleType) await m_macroTypeLoader.TryLoadType(null, store, new[] {file}, cachePreference).ConfigureAwait(false);
			if (macroType is null)
				throw new DownloadException($"Failed to load type from '{store}' '{file}'");
			// This picks the first function whose signature matches the parsed call.
			var method = macroType.Functions.FirstOrDefault(f => CaseInsensitiveEquals(f.Key, signature)).Value;
			var executionContext = m_contextFactory();
			// The execution context is prepared with the caller's context, the preference and the
			// version found in the macro's metadata.
			await executionContext.Initialize(calculationContext, cachePreference, meta.Version.Item1).ConfigureAwait(false);
			var result = await method.Invoke(executionContext, null, arguments).ConfigureAwait(false);	
			// A macro that yields no value counts as a failure, so nothing gets cached for it.
			if (!result.HasValue)
				throw new DownloadException("Macro returned no result.");
			return CreateManuscriptFromMacroResult(result);
		}

		(ManuscriptDataModel? model, string? primaryName) CreateManuscriptFromMacroResult(MacroInstance result)
		{
			// Document data takes priority: if present, a model is restored from its analysis
			// properties snapshot. Otherwise an entity's primary name becomes a redirect, and if
			// there is neither, an exception is thrown.
			var documentResult = result.Unwrap<DocumentBuilder.Result>();
			if (documentResult.Data is { } data) {
				var model = m_container.Resolve<ManuscriptDataModel>();
				model.RestoreAnalysisPropertiesTreeSnapshot(data.GetAnalysisPropertiesTreeSnapshot());
				return (model, null);
			}
			if (documentResult.Entity is { } entityResult) {
				return (null, entityResult.PrimaryName);
			}

			throw new DownloadException("Macro returned no result.");
		}

		private static ReadOnlyChannelCalculationResult FindResult(ManuscriptDataModel dataModel)
		{
			// The model must contain exactly one calculatable analysis, and that analysis exactly
			// one channel result; Single throws otherwise.
			var id = dataModel.FindAllCapableAnalyses(AnalysisDataCapabilities.CalculatableAnalysis).Single();
			var calculationResult = dataModel.GetCalculationResult(id);
			var channelResult = calculationResult?.AllChannelCalculationResults.Single() ?? throw new InvalidOperationException("Specified calculation result not found");
			// Missing meta attributes are treated as a channel error even when no message is set.
			if (channelResult.MetaAttributes is null) {
				throw new InvalidOperationException($"Channel error: {channelResult.ErrorMessage}");
			}
			if (channelResult.ErrorMessage is { } message) {
				throw new InvalidOperationException(message);
			}

			return channelResult;
		}
	}
}
