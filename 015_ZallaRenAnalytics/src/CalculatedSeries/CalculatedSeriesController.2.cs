/*
 * Loads, calculates, deletes and stores calculated series that live inside calculated-series
 * documents. Each public load or delete call is keyed by the document part of each series name,
 * which is everything before its last colon. One document-level method handles each group, and
 * TransformToInnerTask receives the group count. Document paths are built from the storage prefix
 * through the provider configuration. The repository fills a data model resolved from a child
 * container. Loading series runs targeted calculations until the manuscript model stops
 * calculating, loading entities announces instead, and deleting removes series and then saves or
 * deletes the document.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.AnalysisHost;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.ResultsHost;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.File;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.ManuscriptCalculation;
using ZallaRen.MultiDocumentCalculation;
using ZallaRen.RemotingUtilities.TcpRemoting.Communication.Client;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.Analytics.CalculatedSeries
{
    /// <summary>
    /// Every operation resolves a fresh data model and reloads the document through the repository.
    /// No model is kept between calls, so the only state held is the injected services.
    /// </summary>
    public sealed class CalculatedSeriesController : ICalculatedSeriesController
    {
        /// <summary>
        /// Builds a private child container so the registrations made here stay out of the parent
        /// container.
        /// </summary>
        public CalculatedSeriesController(IUnityContainer parentUnityContainer,
                                          ICalculatedSeriesRepository calculatedSeriesRepository,
                                          IProviderConfigurationSource providerConfigurationSource,
                                          IUsageCounter usageCounter,
                                          ILogger logger)
        {
            var unityContainer = parentUnityContainer.CreateChildContainer();
            // Inside the child container, IResolver resolves to one shared UnityContainerAdapter
            // for the container's lifetime.
            unityContainer.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
            // The same per-document resolver is registered in the child container and stored in
            // m_resolver. Models resolved later and the container's own consumers therefore share
            // it.
            IPerDocumentResolver resolver = new PerDocumentUnityContainerAdapter(unityContainer);
            unityContainer.RegisterInstance<IPerDocumentResolver>(resolver);
            DefaultAnalysisRegistration.RegisterMyCalculatedSeries(unityContainer);
            m_resolver = resolver;
            m_calculatedSeriesRepository = calculatedSeriesRepository;
            m_providerConfigurationSource = providerConfigurationSource;
            m_usageCounter = usageCounter;
            m_logger = logger;
        }

        #region ICalculatedSeriesController

        /// <summary>
        /// The grouping key is the (document, revision) pair from DocumentAndStorageName. Names
        /// from one document and revision therefore share a single load and calculation, and the
        /// document method returns one result per name in the group.
        /// </summary>
        public IEnumerable<Task<DownloadResult<Series>>> LoadSeries(IReadOnlyCollection<ItemIdentifier> names, CalculationContext calculationContext, CancellationToken cancellationToken)
            => names.SliceAndSplice(i => DocumentAndStorageName(i, calculationContext),
                                    (key, @group) => LoadSeriesFromOneDocument(key.Item1, key.Item2, @group, calculationContext, cancellationToken)
                                                        .TransformToInnerTask(@group.Count));

        /// <summary>
        /// Groups names the same way as LoadSeries, but each group is handled by
        /// LoadEntitiesFromOneDocument, which announces analyses rather than calculating them.
        /// </summary>
        public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntities(IReadOnlyCollection<ItemIdentifier> names, CalculationContext calculationContext, CancellationToken cancellationToken)
            => names.SliceAndSplice(i => DocumentAndStorageName(i, calculationContext),
                                    (key, @group) => LoadEntitiesFromOneDocument(key.Item1, key.Item2, @group, calculationContext, cancellationToken)
                                                        .TransformToInnerTask(@group.Count));

        /// <summary>
        /// Groups by document name only, with no revision. Each per-series ExceptionDispatchInfo
        /// goes through CaptureExceptionInTask, so a failed removal faults its own task while
        /// successful ones complete with true.
        /// </summary>
        public IEnumerable<Task> DeleteSeries(IEnumerable<string> names, CancellationToken cancellationToken)
            => names.SliceAndSplice(DocumentAndStorageName,
                                    (key, group) => DeleteSeriesFromDocument(key, group, cancellationToken)
                                                    .TransformToInnerTask(group.Count)
                                                    .Select(CaptureExceptionInTask));

        /// <summary>
        /// Each call resolves a new model from the per-document resolver.
        /// </summary>
        public ICalculatedSeriesDataModel CreateNewCalculatedSeriesDataModel()
        {
            return m_resolver.Resolve<ICalculatedSeriesDataModel>();
        }

        /// <summary>
        /// Accepts only five-part names whose second part is "mb". The third and fourth parts
        /// become the storage name and the document name. For example, a name split into [x, mb,
        /// store, doc, s] resolves to the document "doc" in the storage whose prefix is "store".
        /// </summary>
        public Task<Mri> ConstructPath(string seriesName)
        {
            var split = seriesName.Split(StringConstants.ColonSeparator);
            if (split.Length != 5 || split[1] != "mb")
            {
                // A malformed name produces a faulted task rather than a synchronous throw, so
                // callers see the error only when they await.
                return TaskUtilities.CreateCompletedTaskWithException<Mri>(new InvalidOperationException("Unknown format of series name: " + seriesName));
            }
            return ConstructPath(split[2], split[3]);
        }

        /// <summary>
        /// Saving and loading go straight to the repository; the path is expected to come from
        /// ConstructPath.
        /// </summary>
        public async Task Save(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken)
        {
            await m_calculatedSeriesRepository.Save(path, dataModel, cancellationToken)
                                              .ConfigureAwait(false);
        }

        public Task Load(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken)
        {
            return m_calculatedSeriesRepository.Load(path, dataModel, cancellationToken);
        }

        #endregion

        #region Private

        /// <summary>
        /// A null dispatch info means the removal succeeded and the task completes with true.
        /// Otherwise the error is logged as a warning and rethrown with its original stack trace,
        /// which faults this task.
        /// </summary>
        private async Task<bool> CaptureExceptionInTask(Task<ExceptionDispatchInfo> task)
        {
            ExceptionDispatchInfo exception = (await task.ConfigureAwait(false));
            if (exception != null)
            {
                m_logger.LogWarning(exception.SourceException, "Error when handling calculated series");
                exception.Throw();
            }
            return true;
        }

        /// <summary>
        /// Any failure in the whole document (bad name, missing storage, load or save error) faults
        /// every series in the group together. Errors from individual RemoveSeries calls are only
        /// collected and returned.
        /// </summary>
        private async Task<IEnumerable<ExceptionDispatchInfo>> DeleteSeriesFromDocument(string documentAndStorageName, IEnumerable<string> seriesNames, CancellationToken cancellationToken)
        {
            ICalculatedSeriesDataModel dataModel;
            try
            {
                // The document key must split into exactly two parts, the storage prefix and the
                // document name. A name without a usable colon gives an empty key, which fails
                // this check.
                var split = documentAndStorageName.Split(StringConstants.ColonSeparator);
                if (split.Length != 2)
                {
                    throw new InvalidOperationException("Unknown format of document name: " + documentAndStorageName);
                }

                string storageName = split[0];
                string documentName = split[1];
                Mri documentPath = await ConstructPath(storageName, documentName)
                                        .ConfigureAwait(false);

                // A fresh model is loaded from storage before removal, so this deletion only sees
                // the persisted state of the document.
                dataModel = m_resolver.Resolve<ICalculatedSeriesDataModel>();
                await m_calculatedSeriesRepository.Load(documentPath, dataModel, cancellationToken)
                                                  .ConfigureAwait(false);

                // ToList forces every removal to run now, before the save below. A lazy Select
                // would save the document before any series were removed.
                List<ExceptionDispatchInfo> removeResult = seriesNames.Select(seriesName =>
                                                                              {
                                                                                  try
                                                                                  {
                                                                                      dataModel.RemoveSeries(SeriesInDocumentName(seriesName));
                                                                                      return null;
                                                                                  }
                                                                                  catch (Exception e)
                                                                                  {
                                                                                      // An InvalidOperationException from RemoveSeries is
                                                                                      // reported as a user error naming the document. Any
                                                                                      // other exception is passed on unchanged.
                                                                                      if (e is InvalidOperationException)
                                                                                      {
                                                                                          return ExceptionDispatchInfo.Capture(new UserErrorException($"The series could not be deleted from the document {documentAndStorageName}",
                                                                                                                                                               e));
                                                                                      }
                                                                                      return ExceptionDispatchInfo.Capture(e);
                                                                                  }
                                                                              })
                                                                      .ToList();

                // When removals leave the document with no series, the document file is deleted
                // instead of being saved empty.
                if (dataModel.NumberOfSeries > 0)
                {
                    await m_calculatedSeriesRepository.Save(documentPath, dataModel, cancellationToken)
                                                      .ConfigureAwait(false);
                }
                else
                {
                    await m_calculatedSeriesRepository.Delete(documentPath, cancellationToken)
                                                      .ConfigureAwait(false);
                }
                return removeResult;
            }
            catch (AggregateException e)
            {
                // Only AggregateExceptions are inspected here. A missing file or denied access
                // becomes a user-facing error, and anything else is rethrown as it is.
                Exception e2 = e.UnwrapIfSingle();
                if (e2 is FileNotFoundException)
                {
                    throw new UserErrorException("The document that contained the calculated series could not be deleted", e2);
                }
                if (e2 is UnauthorizedAccessException)
                {
                    throw new UserErrorException("The document that contained the calculated series could not be deleted", e2);
                }
                throw;
            }
        }

        /// <summary>
        /// The series' own revision takes precedence over the context's revision. For
        /// "abc:doc:series1" the last colon is at index 7, so the key is ("abc:doc", revision).
        /// </summary>
        private static (string, Revision?) DocumentAndStorageName(ItemIdentifier seriesName, CalculationContext context)
        {
            var revision = seriesName.Revision ?? context?.Revision;
            int seperator = seriesName.NameWithoutPrefix.LastIndexOf(':');
            // With no colon, or a colon only at index 0, the key is empty and the revision is
            // dropped. All such names end up in one group whose load fails on the format check.
            if (seperator < 1)
            {
                return (string.Empty, default(Revision?));
            }
            return (seriesName.NameWithoutPrefix.Substring(0, seperator), revision);
        }

        /// <summary>
        /// Returns the same document part as the overload above but without a revision; for
        /// "abc:doc:series1" it returns "abc:doc".
        /// </summary>
        private static string DocumentAndStorageName(string seriesName)
        {
            var colon = seriesName.LastIndexOf(':');
            if (colon < 1)
            {
                return string.Empty;
            }
            return seriesName.Substring(0, colon);
        }

        private static string SeriesInDocumentName(string seriesName)
        {
            // Adding one skips the colon. With no colon, LastIndexOf gives -1, so the index
            // becomes 0 and the whole name is returned.
            var colon = seriesName.LastIndexOf(':') + 1;
            return seriesName.Substring(colon);
        }

        /// <summary>
        /// Returns exactly one result per requested name, in order. Only cancellation escapes as an
        /// exception; every other failure becomes a DownloadException result.
        /// </summary>
        private async Task<IEnumerable<DownloadResult<Series>>> LoadSeriesFromOneDocument(string documentAndStorageName, Revision? revision, IReadOnlyCollection<ItemIdentifier> names, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            m_logger.LogDebug($"Loading calculated series from document '{documentAndStorageName}'");
            try
            {
                var split = documentAndStorageName.Split(StringConstants.ColonSeparator);
                if (split.Length != 2)
                {
                    throw new InvalidOperationException("Unknown format of document name: " + documentAndStorageName);
                }
                // Release revisions are refused for the whole group before anything is loaded.
                if (revision?.Release != null)
                {
                    return Enumerable.Repeat(new DownloadResult<Series>(new DownloadException("Release is not supported")), names.Count);
                }
                string storageName = split[0];
                string documentName = split[1];

                CalculatedSeriesDataModel dataModel = await LoadOneDataModel(storageName, documentName, revision, calculationContext.CachePreferenceOrDownloadIfExpired(), cancellationToken)
                                                         .ConfigureAwait(false);
                m_logger.LogDebug($"The model for the calculated document '{documentAndStorageName}' is loaded");
                // Collects the analysis ids behind the requested series, drops names that have no
                // analysis, and removes duplicates. Series that share an analysis therefore
                // trigger only one calculation.
                var analysisIds = names.Select(name =>
                                               {
                                                   return dataModel.GetAnalysisId(SeriesInDocumentName(name.NameWithoutPrefix));
                                               })
                                       .WhereNotNull()
                                       .ToHashSet();
                // The derived context carries the document key and the revision, and OnlyToTarget
                // limits each run to the TargetAnalysis set in the loop.
                var brandNewCalculationContext = new CalculationContext(calculationContext, documentAndStorageName, revision)
                    {
                        OnlyToTarget = true,
                    };
                // The pushed entry labels log output with the document while the calculation runs
                // and is popped when the using block ends.
                using (m_logger.LogicalThreadStacks["Document"].Push($"CalculatedSeriesDocument ({dataModel.Id}): {dataModel.DocumentName}"))
                {
                    do
                    {
                        foreach (var targetId in analysisIds)
                        {
                            brandNewCalculationContext.TargetAnalysis = targetId;
                            // The caller's token is not passed here, so once a calculation starts
                            // it is not cancelled by the request.
                            await dataModel.ManuscriptDataModel.CalculateAsync(brandNewCalculationContext, CancellationToken.None)
                                           .ConfigureAwait(false);
                        }

                        // Even if it is theoretically possible that one or more byproducts are ready, we must wait because
                        // the foreground thread could sequentially do independent and consecutive calculations which
                        // would not need to wait for each other.
                        await TaskUtilities.AlwaysYield(TaskScheduler.Default);
                        // Moves onto the foreground scheduler when not already on it, so that
                        // IsCalculating is checked after queued foreground work has run. The loop
                        // repeats all targets while the model still reports calculating.
                        var foreground = dataModel.ManuscriptDataModel.ForegroundTaskScheduler;
                        if (foreground != null && !foreground.CheckAccess())
                        {
                            await foreground.TaskScheduler;
                        }
                    } while (dataModel.ManuscriptDataModel.IsCalculating);
                }

                var analysisResults = new List<DownloadResult<Series>>(names.Count);
                foreach (ItemIdentifier name in names)
                {
                    try
                    {
                        m_usageCounter.Increment(SourceNames.Framework_Providers_CentralDatabaseProvider_LoadSeries_Calculated);
                        m_logger.LogDebug($"Loading calculated series '{documentAndStorageName}:{name.NameWithoutPrefix}'");
                        // Reads the result the calculation left in the model. A series that has no
                        // result produces an error result, not an exception.
                        var analysisResult = LoadCalculatedSeries(dataModel, SeriesInDocumentName(name.NameWithoutPrefix));
                        analysisResults.Add(analysisResult);
                    }
                    catch (Exception e)
                    {
                        m_logger.LogDebug(e, $"There was an error loading series '{documentAndStorageName}:{name.NameWithoutPrefix}'");
                        analysisResults.Add(new DownloadResult<Series>(new DownloadException(e.Message, e)));
                    }
                }
                return analysisResults;
            }
            catch (Exception e)
            {
                // A single inner exception is unwrapped so that cancellation is detected and
                // messages stay readable. The bare throw, however, rethrows the original exception
                // object.
                var e2 = e is AggregateException ae ? ae.UnwrapIfSingle() : e;
                if (e2.IsOperationCanceled())
                {
                    throw;
                }
                m_logger.LogDebug(e2, $"There was an error loading series from document '{documentAndStorageName}'");
                // Every name in the group receives the same error result, so the count still
                // matches the request.
                return Enumerable.Repeat(new DownloadResult<Series>(new DownloadException(e2.Message, e2)), names.Count);
            }
        }

        /// <summary>
        /// Resolves a new model and casts the repository's result to the concrete
        /// CalculatedSeriesDataModel. Callers need its analysis and entity lookups.
        /// </summary>
        private async Task<CalculatedSeriesDataModel> LoadOneDataModel(string storageName, string documentName, Revision? revision, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            Mri documentPath = await ConstructPath(storageName, documentName)
                                    .ConfigureAwait(false);
            ICalculatedSeriesDataModel calculatedSeriesDataModel = m_resolver.Resolve<ICalculatedSeriesDataModel>();
            return (CalculatedSeriesDataModel)await m_calculatedSeriesRepository.Load(documentPath, calculatedSeriesDataModel, cancellationToken)
                                                                                .ConfigureAwait(false);
        }

        private async Task<Mri> ConstructPath(string storageName, string documentName)
        {
            // The configuration is loaded again on every call. The first catalogue in the
            // manuscript series storage group whose SeriesPrefix equals the storage name is used.
            ProviderConfigurationEntry configurationEntry = await m_providerConfigurationSource.LoadConfiguration()
                                                                                          .ConfigureAwait(false);
            DirectoryDefinition catalogue = configurationEntry.ListDefinitions(StorageGroup.STORAGE_GROUP_MANUSCRIPT_SERIES_STORAGE)
                                                              .FirstOrDefault(x => x.SeriesPrefix == storageName);
            if (catalogue == null)
            {
                throw new InvalidOperationException("Could not find the storage specified in series name: " + storageName + ":" + documentName);
            }
            // The document file is the document name plus the ".mbndcalc" extension under the
            // catalogue path, so "doc" becomes "doc.mbndcalc".
            return catalogue.Path.Combine($"{documentName}.mbndcalc");
        }

        /// <summary>
        /// Mirrors LoadSeriesFromOneDocument: it gives one result per name, turns errors into
        /// DownloadException results and rethrows cancellation. The difference is that it announces
        /// analyses rather than calculating them.
        /// </summary>
        private async Task<IEnumerable<DownloadResult<IEntity>>> LoadEntitiesFromOneDocument(string documentAndStorageName, Revision? revision, IReadOnlyCollection<ItemIdentifier> names, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            try
            {
                var split = documentAndStorageName.Split(StringConstants.ColonSeparator);
                if (split.Length != 2)
                {
                    throw new InvalidOperationException("Unknown format of document name: " + documentAndStorageName);
                }
                if (revision?.Release != null)
                {
                    return Enumerable.Repeat(new DownloadResult<IEntity>(new DownloadException("Release is not supported")), names.Count);
                }
                string storageName = split[0];
                string documentName = split[1];

                CalculatedSeriesDataModel dataModel = await LoadOneDataModel(storageName, documentName, revision, calculationContext.CachePreferenceOrDownloadIfExpired(), cancellationToken)
                                                         .ConfigureAwait(false);
                // With no context, stored entities are returned directly by their
                // calculated-series name, with no announcing. The Select is lazy, so lookups run
                // only when the caller enumerates the results.
                if (calculationContext == null)
                {
                    return names.Select(n => dataModel.GetStoredEntity(Identifier.GetCalculatedSeriesName(n.Name)))
                                .Select(e =>
                                        {
                                            if (e == null)
                                            {
                                                return new DownloadResult<IEntity>(new DownloadException("Not found"));
                                            }
                                            return DownloadResult.Create(e);
                                        });
                }

                // Announcing is skipped only when a cutoff was requested and the model has already
                // announced up to that cutoff or later. A request with no cache preference or no
                // cutoff always announces.
                if (calculationContext.CachePreference == null
                    || calculationContext.CachePreference.Value.Cutoff == null
                    || dataModel.LastAnnouncedCutOff < calculationContext.CachePreference?.Cutoff)
                {
                    using (m_logger.LogicalThreadStacks["Document"].Push($"CalculatedSeriesDocument Announce ({dataModel.Id}): {dataModel.DocumentName}"))
                    {
                        // The announcing context targets every analysis in the document, not only
                        // the requested series.
                        var announcingCalculationContext = new CalculationContext(calculationContext, documentAndStorageName, revision)
                        {
                            OnlyAnnounce = true,
                            TargetAnalyses = dataModel.GetAnalysisIds(),
                        };
                        do
                        {
                            await dataModel.ManuscriptDataModel.AnnounceAsync(announcingCalculationContext, CancellationToken.None)
                                           .ConfigureAwait(false);

                            // Even if it is theoretically possible that one or more byproducts are ready, we must wait because
                            // the foreground thread could sequentially do independent and consecutive calculations which
                            // would not need to wait for each other.
                            await TaskUtilities.AlwaysYield(TaskScheduler.Default);
                            if (calculationContext.CachePreference?.Cutoff is DateTime cutOff)
                            {
                                // The requested cutoff is recorded after each pass. A later
                                // request with the same cutoff then passes the check above without
                                // announcing, as long as the model instance is reused.
                                dataModel.LastAnnouncedCutOff = cutOff;
                            }
                            var foreground = dataModel.ManuscriptDataModel.ForegroundTaskScheduler;
                            // As in the series loader, each pass waits on the foreground scheduler
                            // and the loop repeats while the manuscript model is still
                            // calculating.
                            if (foreground != null && !foreground.CheckAccess())
                            {
                                await foreground.TaskScheduler;
                            }
                        } while (dataModel.ManuscriptDataModel.IsCalculating);
                    }
                }

                var analysisResults = new List<DownloadResult<IEntity>>(names.Count);
                foreach (ItemIdentifier name in names)
                {
                    try
                    {
                        string seriesName = SeriesInDocumentName(name.NameWithoutPrefix);
                        // GetEntity returns either an entity or error text. A null entity is
                        // turned into a thrown DownloadException, which the general catch below
                        // wraps into a result.
                        var (entity, errorText) = dataModel.GetEntity(seriesName);
                        if (entity == null)
                        {
                            throw new DownloadException(errorText);
                        }
                        analysisResults.Add(DownloadResult.Create(entity));
                    }
                    catch (Exception e) when (e is AggregateException ae && ae.UnwrapIfSingle() is {} e2)
                    {
                        analysisResults.Add(new DownloadResult<IEntity>(new DownloadException(e2.Message, e2)));
                    }
                    catch (Exception e)
                    {
                        analysisResults.Add(new DownloadResult<IEntity>(new DownloadException(e.Message, e)));
                    }
                }
                return analysisResults;
            }
            catch (Exception e)
            {
                // Unwraps a single inner exception before the cancellation check, so a wrapped
                // cancellation still propagates to the caller.
                if (e is AggregateException ae && ae.UnwrapIfSingle() is { } e2)
                {
                    e = e2;
                }
                if (e.IsOperationCanceled())
                {
                    throw;
                }
                return Enumerable.Repeat(new DownloadResult<IEntity>(new DownloadException(e.Message, e)), names.Count);
            }
        }

        /// <summary>
        /// Turns the model's (series, error) pair into a download result, with a null series
        /// becoming an error result that carries the model's message.
        /// </summary>
        private static DownloadResult<Series> LoadCalculatedSeries(CalculatedSeriesDataModel dataModel, string seriesName)
        {
            (Series calculatedSeries, string error) = dataModel.GetCalculatedSeries(seriesName);
            if (calculatedSeries == null)
            {
                return new DownloadResult<Series>(new DownloadException(error));
            }
            return DownloadResult.Create(calculatedSeries);
        }

        /// <summary>
        /// Wraps the child container created in the constructor, and every data model in this
        /// controller is resolved through it.
        /// </summary>
        private readonly IPerDocumentResolver m_resolver;
        private readonly ICalculatedSeriesRepository m_calculatedSeriesRepository;
        private readonly IProviderConfigurationSource m_providerConfigurationSource;
        private readonly IUsageCounter m_usageCounter;
        private readonly ILogger m_logger;

        #endregion
    }
}
