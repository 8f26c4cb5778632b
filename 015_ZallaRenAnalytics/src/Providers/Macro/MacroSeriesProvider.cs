/*
 * Turns macro-named items into series, entities or source ids. Each series or entity request goes
 * through LoadOrCreateCacheItem. It either reuses a cached MacroResult, when CanUse accepts its
 * cache preference, or runs ExecuteMacro: the name is parsed, the function signature resolved, the
 * macro found and its type loaded, and the matching function invoked with a fresh execution
 * context. A macro yields either a document model or an entity name. An entity name is forwarded
 * to the entity or series catalog. A model is announced or calculated, and its single channel
 * result is read back on the foreground scheduler. The item cache and a child Unity container are
 * shared across all requests.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Providers.Macro.Document;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Entities.Macro;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.FileStorage;
using ZallaRen.Providers;
using ZallaRen.Unity;
using ZallaRen.Utilities.Async;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Unity;

namespace ZallaRen.Analytics.Providers.Macro
{
    /// <summary>
    /// Each request may be served from three places: a cached or newly run macro, the catalogs for
    /// macros that name an existing entity, or a calculated document model.
    /// </summary>
    public sealed class MacroSeriesProvider : SeriesProviderBase
    {
        //------------------------------------------------------------------
        #region Constructors
        public MacroSeriesProvider(ILogger logger, IItemCache<ItemIdentifier, MacroResult> cache,
            MacroUtilities macroUtilities, IUnityContainer container,
            IMacroTypeLoader macroTypeLoader, IResolver resolver, IForeground taskScheduler,
            Lazy<IEntityCatalog> entityCatalog, Lazy<ISeriesCatalog> seriesCatalog,
            Func<MacroExecutionContext> contextFactory) : base(logger)
        {
            m_cache = cache;
            m_macroUtilities = macroUtilities;
            m_macroTypeLoader = macroTypeLoader;
            m_foreground = taskScheduler;
            m_entityCatalog = entityCatalog;
            m_seriesCatalog = seriesCatalog;
            m_contextFactory = contextFactory;
            m_container = container.CreateChildContainer();
            m_container.RegisterInstance<IPerDocumentResolver>(new PerDocumentUnityContainerAdapter(m_container));
        }
        #endregion

        //------------------------------------------------------------------
        #region Overrides
        public override bool SupportsRevisions => true;

        /// <summary>
        /// The document name is just the raw name of the request's identifier, with no revision or
        /// context applied.
        /// </summary>
        public override string GetDocumentName(ItemRequest request) => request.Name.Name;

        /// <summary>
        /// Select is deferred, so each enumeration of the returned sequence starts one new load per
        /// request.
        /// </summary>
        protected override IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(
            IEnumerable<ItemRequest> names, CalculationContext calculationContext,
            CancellationToken cancellationToken) => names.Select(request => LoadSingleSeriesAsync(
                request.Name, calculationContext, cancellationToken));

        /// <summary>
        /// Runs with no calculation context, so the cache preference comes from a null context. It
        /// must pass TaskUtilities.VerifyAccess, and ConfigureAwait(true) keeps the continuation on
        /// the captured context.
        /// </summary>
        public async Task<MacroResult> LoadMacroData(ItemIdentifier name)
        {
            TaskUtilities.VerifyAccess();
            var macroResult = await LoadOrCreateCacheItem(name, null, CancellationToken.None).ConfigureAwait(true);
            // An entity-name result is turned into a new document holding one SeriesList root
            // analysis whose series expression is that name. Callers therefore always get a model
            // in that case. The cache keeps the entity-name form.
            var entityName = macroResult.PrimaryName;
            if (entityName != null)
            {
                var model = m_container.Resolve<ManuscriptDataModel>();
                var root = DataModel.CreateNewAnalysis("SeriesList");
                model.AddRootAnalysis(root);
                var properties = new SeriesListChannelProperties
                {
                    SeriesExpression = entityName
                };
                model.AddDataSeriesToDocument(properties, force: true);
                // The second argument is null, so the returned result carries the model and no
                // entity name.
                return new MacroResult(model, null, macroResult.ErrorMessage, macroResult.CachePreference);
            }
            return macroResult;
        }

        /// <summary>
        /// Reports the assembly name of the macro that would handle each request, without executing
        /// it. A missing macro file becomes a NotFound result with status None. Any other failure
        /// becomes a failed download result.
        /// </summary>
        protected override IEnumerable<Task<DownloadResult<ProviderSourceIdResult>>> LoadSeriesSourceIdsOverride(
            IEnumerable<ItemRequest> names, CalculationContext calculationContext,
            CancellationToken cancellationToken) =>
                names.Select(async request =>
        {
            try
            {
                // This context is scoped to the request name with a null revision and is used only
                // to resolve the signature. FindMacro takes its cache preference from the outer
                // context.
                var calculationContext2 = new CalculationContext(calculationContext, request.Name.Name, null);
                var (signature, arguments) = await m_macroUtilities.GetFunctionSignature(
                    MacroUtilities.ParseName(request.Name.Name), calculationContext2,
                    cancellationToken).ConfigureAwait(false);
                var (store, _, assemblyName, _) = await m_macroUtilities.FindMacro(signature,
                    calculationContext.CachePreferenceOrDownloadIfExpired()).ConfigureAwait(false);
                return DownloadResult.Create(new ProviderSourceIdResult(request.Name.Name, assemblyName),
                    DownloadItemCacheStatus.CacheMissInProvider, null, false);
            }
            catch (FileNotFoundException e)
            {
                // A missing macro is an expected outcome, so it is logged at debug level rather
                // than reported as an error.
                Logger.LogDebug(e, $"Macro {request} not found.");
                return DownloadResult.Create(ProviderSourceIdResult.NotFound, DownloadItemCacheStatus.None, null, false);
            }
            catch (Exception ex)
            {
                return new DownloadResult<ProviderSourceIdResult>(new DownloadException(ex.Message, ex));
            }
        });

        protected override IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(
            IEnumerable<ItemRequest> names, CalculationContext calculationContext,
            CancellationToken cancellationToken) => names.Select(request => LoadSingleEntityAsync(
                request.Name, calculationContext, cancellationToken));

        /// <summary>
        /// Checks the outcomes in a fixed order: an entity name is forwarded to the entity catalog,
        /// a model is announced to produce the entity's metadata, and otherwise the cached error
        /// message is returned.
        /// </summary>
        private async Task<DownloadResult<IEntity>> LoadSingleEntityAsync(ItemIdentifier item,
            CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            try
            {
                var cacheItem = await LoadOrCreateCacheItem(item, calculationContext, cancellationToken).ConfigureAwait(false);
                var entityName = cacheItem.PrimaryName;
                if (entityName != null)
                {
                    return await m_entityCatalog.Value.LoadEntitiesAsync(new[] { new ItemRequest(entityName) },
                        calculationContext, cancellationToken).Single().ConfigureAwait(false);
                }
                var model = cacheItem.Model;
                if (model != null)
                {
                    // The pushed label names the item resolved against the context's revision and
                    // time. It stays on the logging stack only until the using block ends.
                    using (Logger.LogicalThreadStacks["Document"].Push(FormattableString.Invariant($"MacroDocument: {item.FromContext(
                        calculationContext?.Revision, calculationContext?.Now)}")))
                    {
                        // Announcing uses CalculationKind.AnnounceAll under the item's own name and
                        // revision.
                        calculationContext = new CalculationContext(calculationContext, item.Name, item.Revision)
                        {
                            CalculationType = CalculationKind.AnnounceAll
                        };
                        var announceItems = await AnnounceModel(model, calculationContext).ConfigureAwait(false);
                        return DownloadResult.Create(cacheItem.GetEntity(item, announceItems),
                        DownloadItemCacheStatus.None, null, true);
                    }
                }
                // Reached when the result holds neither an entity name nor a model, for example
                // the "Release is not supported" result.
                return new DownloadResult<IEntity>(new DownloadException(cacheItem.ErrorMessage));
            }
            catch (TargetInvocationException ex)
            {
                // Reports the inner exception's message when there is one, and keeps the wrapper
                // as the cause.
                return new DownloadResult<IEntity>(new DownloadException(
                    ex.InnerException?.Message ?? ex.Message, ex));
            }
            catch (Exception ex)
            {
                return new DownloadResult<IEntity>(new DownloadException(ex.Message, ex));
            }
        }

        /// <summary>
        /// Revisions with a Release value are rejected with an error result that is not cached. The
        /// cache key is the item resolved against the context's revision and time. AvoidCache skips
        /// the lookup, but the new result is still stored. If execution throws, nothing is stored.
        /// </summary>
        private async Task<MacroResult> LoadOrCreateCacheItem(ItemIdentifier item,
            CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            if (item.Revision.HasValue && item.Revision.Value.Release.HasValue)
                return new MacroResult("Release is not supported");

            var context = MacroUtilities.ParseName(item.Name);
            var uncontextedItem = item.FromContext(calculationContext?.Revision, calculationContext?.Now);
            var cachePreference = calculationContext.CachePreferenceOrDownloadIfExpired();
            // The context is rebound to the item's own name and revision before the macro runs.
            // This happens after the cache preference is read from the original context.
            calculationContext = new CalculationContext(calculationContext, item.Name, item.Revision);
            if (cachePreference != CachePreference.AvoidCache)
            {
                var result = m_cache.LoadFromCache(uncontextedItem, cachePreference.Cutoff);
                if (result != null && CanUse(result.CachePreference, cachePreference))
                {
                    return result;
                }
            }

            var (model, entityName) = await ExecuteMacro(context, cachePreference, calculationContext, cancellationToken).ConfigureAwait(false);
            var cacheItem = new MacroResult(model, entityName, null, cachePreference);
            m_cache.StoreInCache(uncontextedItem, cacheItem);
            return cacheItem;
        }

        private static bool CanUse(CachePreference? cachedPreference, CachePreference? currentPreference)
        {
            //We are in general trying to assure that when someone does a .NET DownloadType.EnsureLatest,
            //equally or more restrictive requests will be served from the cache, and everything else 
            //will download the value.  In which case, we want to make sure that it was not just
            //downloaded by ensure latest.  However, TimeSpan and Cutoff should be compared to eachother
            //rather than looked at specifically.

            if (!currentPreference.HasValue)
                return true; //.NET serializing it may have dropped the cutoff date

            // Identical preferences always reuse the entry. When currentPreference has a value and
            // cachedPreference is null, they differ and the check falls through to the cutoff
            // comparison.
            if (cachedPreference == currentPreference)
            {
                return true;
            }

            var currentCutoff = currentPreference?.Cutoff;
            var cachedCutoff = cachedPreference?.Cutoff;
            // The comparison is lifted, so a missing cutoff on either side gives false and the
            // value is downloaded again. Example: a requested cutoff T with a cached cutoff T plus
            // five minutes is usable. A cached cutoff T minus five minutes is not.
            if (currentCutoff <= cachedCutoff)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Announcing is given CancellationToken.None, so it cannot be cancelled. The continuation
        /// reads the outcome from the model rather than from the task, on the foreground scheduler.
        /// FindResult throws on missing metadata or an error message.
        /// </summary>
        private Task<MetaAttributeCollection> AnnounceModel(ManuscriptDataModel model, CalculationContext calculationContext)
        {
            return model.AnnounceAsync(calculationContext, CancellationToken.None).ContinueWith(t =>
            {
                var result = FindResult(model);
                if (result.ErrorMessage != null)
                    throw new DownloadException(result.ErrorMessage);
                return result.MetaAttributes;
            }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, m_foreground.TaskScheduler);
        }

        private Task<(Series, MetaAttributeCollection)> CalculateModel(ManuscriptDataModel model,
            CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // The token reaches the calculation itself. The continuation uses
            // CancellationToken.None, so it is not skipped by that token once the calculation
            // finishes.
            return model.CalculateAsync(calculationContext, cancellationToken).ContinueWith(t =>
            {
                var result = FindResult(model);
                if (result.ErrorMessage != null)
                    throw new DownloadException(result.ErrorMessage);
                return (result.Series, result.MetaAttributes);
            }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, m_foreground.TaskScheduler);
        }

        /// <summary>
        /// Names match ignoring case while parameters must match element by element in order.
        /// Example: "Growth" and "growth" with the same parameter list are equal.
        /// </summary>
        private static bool CaseInsensitiveEquals(FunctionSignature s1, FunctionSignature s2) =>
            s1.Name.Equals(s2.Name, StringComparison.OrdinalIgnoreCase) &&
            s1.Parameters.SequenceEqual(s2.Parameters);

        /// <summary>
        /// Finds the macro's store and file for the resolved signature and loads its module type
        /// with the same cache preference. It then picks the first function whose signature matches
        /// case-insensitively and invokes it with a newly initialised execution context.
        /// </summary>
        private async Task<(ManuscriptDataModel data, string entityName)> ExecuteMacro(MacroCallParser.SingleMacroContext context,
            CachePreference cachePreference, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            var (signature, arguments) = await m_macroUtilities.GetFunctionSignature(context,
                calculationContext, cancellationToken).ConfigureAwait(false);
            var (store, file, _, meta) = await m_macroUtilities.FindMacro(signature, cachePreference).ConfigureAwait(false);
            var macroType = (ModuleType)await m_macroTypeLoader.TryLoadType(null, store,
                new[] { file }, cachePreference).ConfigureAwait(false);
            if (macroType == null)
                throw new DownloadException($"Failed to load type from '{store}' '{file}'");
            var method = macroType.Functions.FirstOrDefault(f => CaseInsensitiveEquals(f.Key, signature)).Value;

            // The factory gives every macro run its own execution context. It must be initialised
            // with the context, the preference and the macro's version before the invoke.
            var executionContext = m_contextFactory();
            await executionContext.Initialize(calculationContext, cachePreference, meta.Version.Item1).ConfigureAwait(false);

            var result = await method.Invoke(executionContext, null, arguments).ConfigureAwait(false);
            // An empty result is turned into a DownloadException, which the load methods report as
            // a failed download.
            if (!result.HasValue)
                throw new DownloadException("Macro returned no result.");
            return CreateManuscriptFromMacroResult(result);
        }

        private (ManuscriptDataModel data, string entityName) CreateManuscriptFromMacroResult(MacroInstance result)
        {
            // Data wins over Entity. A result carrying document data is restored into a freshly
            // resolved model from the child container, and only a result without data falls back
            // to the entity's primary name.
            var wrapped = result.Unwrap<DocumentBuilder.Result>();
            var data = wrapped.Data;
            if (data != null)
            {
                var model = m_container.Resolve<ManuscriptDataModel>();
                model.RestoreAnalysisPropertiesTreeSnapshot(data.GetAnalysisPropertiesTreeSnapshot());
                return (model, null);
            }
            var entity = wrapped.Entity;
            if (entity != null)
            {
                return (null, entity.PrimaryName);
            }
            throw new DownloadException("Macro returned no result.");
        }

        /// <summary>
        /// Requires exactly one analysis able to produce a series result, and exactly one channel
        /// result on it. Single throws otherwise. Missing metadata or an error message on the
        /// channel also throws.
        /// </summary>
        private static ReadOnlyChannelCalculationResult FindResult(ManuscriptDataModel dataModel)
        {
            var singletonAnalysis = dataModel.FindAllCapableAnalyses(AnalysisDataCapabilities.SeriesResult).Single();
            var result = dataModel.GetCalculationResult(singletonAnalysis)?.AllChannelCalculationResults.Single()
                ?? throw new InvalidOperationException("Specified calculation result not found");
            if (result.MetaAttributes == null)
                throw new InvalidOperationException("Channel error: " + result.ErrorMessage);
            if (result.ErrorMessage != null)
                throw new InvalidOperationException(result.ErrorMessage);
            return result;
        }
        #endregion

        /// <summary>
        /// Mirrors LoadSingleEntityAsync but calculates instead of announcing. The returned series
        /// takes observations, calendar and labels from the calculation and metadata from the
        /// entity built by cacheItem.GetEntity.
        /// </summary>
        private async Task<DownloadResult<Series>> LoadSingleSeriesAsync(ItemIdentifier item, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            try
            {
                var cacheItem = await LoadOrCreateCacheItem(item, calculationContext, cancellationToken).ConfigureAwait(false);
                var entityName = cacheItem.PrimaryName;
                if (entityName != null)
                {
                    // Forwarding keeps the caller's original context rather than the one rebound
                    // to the macro's name.
                    return await m_seriesCatalog.Value.LoadSeriesAsync(new[] { new ItemRequest(entityName) }, calculationContext, cancellationToken).Single().ConfigureAwait(false);
                }
                var model = cacheItem.Model;
                if (model != null)
                {
                    using (Logger.LogicalThreadStacks["Document"].Push(FormattableString.Invariant($"MacroDocument: {item.FromContext(calculationContext?.Revision, null)}")))
                    {
                        calculationContext = new CalculationContext(calculationContext, item.Name, item.Revision);
                        var (series, metaAttributes) = await CalculateModel(model, calculationContext, cancellationToken).ConfigureAwait(false);
                        var entity = cacheItem.GetEntity(item, metaAttributes);
                        // The item name is used for both of the first two Series arguments, so the
                        // series is published under the macro's own name.
                        return DownloadResult.Create(new Series(item.Name, item.Name, series.Observations, series.Calendar, entity.MetaAttributes, series.Labels), DownloadItemCacheStatus.None, null, true);
                    }
                }
                // Reached when the result holds neither an entity name nor a model, and returns
                // its stored error message.
                return new DownloadResult<Series>(new DownloadException(cacheItem.ErrorMessage));
            }
            catch (TargetInvocationException ex)
            {
                return new DownloadResult<Series>(new DownloadException(ex.InnerException?.Message ?? ex.Message, ex));
            }
            catch (Exception ex)
            {
                return new DownloadResult<Series>(new DownloadException(ex.Message, ex));
            }
        }
        
        //------------------------------------------------------------------
        #region Non-Public Members

        public const string Prefix = "#";
        /// <summary>
        /// Keyed by the item resolved against the calculation context's revision and time, so one
        /// name at different revisions gets separate entries.
        /// </summary>
        private readonly IItemCache<ItemIdentifier, MacroResult> m_cache;
        private readonly IMacroTypeLoader m_macroTypeLoader;
        /// <summary>
        /// A child of the injected container, owned by this provider, which also resolves every
        /// ManuscriptDataModel it creates.
        /// </summary>
        private readonly IUnityContainer m_container;
        private readonly MacroUtilities m_macroUtilities;
        /// <summary>
        /// Its scheduler runs the announce and calculate continuations that read results from the
        /// model.
        /// </summary>
        private readonly IForeground m_foreground;
        /// <summary>
        /// Lazy, so each catalog is resolved only on the first request whose macro result names an
        /// existing entity.
        /// </summary>
        private readonly Lazy<IEntityCatalog> m_entityCatalog;
        private readonly Lazy<ISeriesCatalog> m_seriesCatalog;
        private readonly Func<MacroExecutionContext> m_contextFactory;

        #endregion
    }
}
