/*
 * Serves calculated series that are stored in per-storage documents. Requested names are grouped
 * by the document part of the name, and each group is handled by one document load. The loaded
 * data model is then calculated (for series) or announced (for entities) toward the analyses
 * behind the requested names, giving one download result per name. Deletion uses the same
 * grouping: it removes series from the loaded model, then saves the document or deletes it if no
 * series remain. Document paths come from the provider configuration, and data models are resolved
 * from a child Unity container set up in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.Analytics.CalculatedSeries
{
  public sealed class CalculatedSeriesController : ICalculatedSeriesController
  {
    public CalculatedSeriesController(IUnityContainer parentUnityContainer,
      ICalculatedSeriesRepository calculatedSeriesRepository, IProviderConfigurationSource providerConfigurationSource,
      IUsageCounter usageCounter, ILogger logger)
    {
      // Registrations below go into a child container, so the calculated-series setup does not
      // change the parent container that other components resolve from.
      var childContainer = parentUnityContainer.CreateChildContainer();

      // Container-controlled lifetime makes IResolver resolve to a single adapter instance within
      // this child container.
      childContainer.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());

      var resolver = new PerDocumentUnityContainerAdapter(childContainer);

      // The same adapter instance is exposed as IPerDocumentResolver, so components resolved from
      // the child container get the resolver that m_resolver uses.
      childContainer.RegisterInstance<IPerDocumentResolver>(resolver);

      // These registrations must be in the child container before m_resolver resolves an
      // ICalculatedSeriesDataModel.
      DefaultAnalysisRegistration.RegisterMyCalculatedSeries(childContainer);
      
      m_resolver = resolver;
      m_calculatedSeriesRepository = calculatedSeriesRepository;
      m_providerConfigurationSource = providerConfigurationSource;
      m_usageCounter = usageCounter;
      m_logger = logger;
    }

    /// <inheritdoc />
    public IEnumerable<Task<DownloadResult<Series>>> LoadSeries(IReadOnlyCollection<ItemIdentifier> names,
      CalculationContext? calculationContext, CancellationToken cancellationToken)
    {
      // The key selector yields the document-and-storage name plus revision. Each group goes to
      // one LoadSeriesFromOneDocument call, and its list result is turned into tasks using
      // group.Count.
      return names.SliceAndSplice(name =>
        {
          return DocumentAndStorageName(name, calculationContext);
        },
        (key, group) =>
        {
          return LoadSeriesFromOneDocument(key.documentAndStorageName, key.revision, group, calculationContext,
            cancellationToken).TransformToInnerTask(group.Count);
        });
    }

    /// <inheritdoc />
    public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntities(IReadOnlyCollection<ItemIdentifier> names,
      CalculationContext? calculationContext, CancellationToken cancellationToken)
    {
      return names.SliceAndSplice(name =>
        {
          return DocumentAndStorageName(name, calculationContext);
        },
        (key, group) =>
        {
          return LoadEntitiesFromOneDocument(key.documentAndStorageName, key.revision, group, calculationContext,
            cancellationToken).TransformToInnerTask(group.Count);
        });
    }

    /// <inheritdoc />
    public IEnumerable<Task> DeleteSeries(IEnumerable<string> names, CancellationToken cancellationToken)
    {
      // Deletion keys on the string overload, so no revision is involved. Each per-series outcome
      // passes through CaptureExceptionInTask, so a failed removal surfaces as a faulted task for
      // that name.
      return names.SliceAndSplice(DocumentAndStorageName, (key, group) =>
      {
        return DeleteSeriesFromDocument(key, group, cancellationToken)
          .TransformToInnerTask(group.Count)
          .Select(CaptureExceptionInTask);
      });
    }

    /// <inheritdoc />
    public ICalculatedSeriesDataModel CreateNewCalculatedSeriesDataModel()
    {
      return m_resolver.Resolve<ICalculatedSeriesDataModel>();
    }

    /// <inheritdoc />
    public Task<Mri> ConstructPath(string seriesName)
    {
      // Accepts only five separator-delimited parts whose second part is "mb". Parts 2 and 3 are
      // the storage prefix and document name passed to the private overload.
      var pathElements = seriesName.Split(StringConstants.ColonSeparator);

      if (pathElements.Length != 5 || pathElements[1] != "mb")
      {
        // The error is returned as a faulted task rather than thrown, so callers see it only when
        // awaiting.
        return Task.FromException<Mri>(new InvalidOperationException("Unknown format of series name: " + seriesName));
      }

      return ConstructPath(pathElements[2], pathElements[3]);
    }

    /// <inheritdoc />
    public async Task Save(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken)
    {
      await m_calculatedSeriesRepository.Save(path, dataModel, cancellationToken).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public Task Load(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken)
    {
      return m_calculatedSeriesRepository.Load(path, dataModel, cancellationToken);
    }

    /// <summary>
    /// A null capture means the removal succeeded and yields true. Otherwise the exception is
    /// logged as a warning and rethrown through ExceptionDispatchInfo.Throw, which keeps the
    /// original stack trace and faults the returned task.
    /// </summary>
    private async Task<bool> CaptureExceptionInTask(Task<ExceptionDispatchInfo?> task)
    {
      var captureResult = await task.ConfigureAwait(false);

      if (captureResult != null)
      {
        m_logger.LogWarning(captureResult.SourceException, "Error when handling calculated series");
        captureResult.Throw();
      }

      return true;
    }

    /// <summary>
    /// The key must split into exactly two parts, storage and document. The document is loaded into
    /// a freshly resolved data model, and each requested series is removed from it. The returned
    /// list holds null for a successful removal, or the captured exception for that series.
    /// </summary>
    private async Task<IEnumerable<ExceptionDispatchInfo?>> DeleteSeriesFromDocument(string documentAndStorageName, 
      IEnumerable<string> seriesNames, CancellationToken cancellationToken)
    {
      try
      {
        var documentNameParts = documentAndStorageName.Split(StringConstants.ColonSeparator);

        if (documentNameParts.Length != 2)
        {
          throw new InvalidOperationException("Unknown format of document name: " + documentAndStorageName);
        }

        var storageName = documentNameParts[0];
        var documentName = documentNameParts[1];

        var documentPath = await ConstructPath(storageName, documentName).ConfigureAwait(false);

        var dataModel = m_resolver.Resolve<ICalculatedSeriesDataModel>();

        await m_calculatedSeriesRepository.Load(documentPath, dataModel, cancellationToken).ConfigureAwait(false);

        // ToList runs every removal now, before the model is saved or deleted below. A lazy Select
        // would only run when the caller enumerates it, after persistence, so the removals would
        // not be stored.
        var removeResult = seriesNames.Select(seriesName =>
        {
          try
          {
            dataModel.RemoveSeries(SeriesInDocumentName(seriesName));
            return null;
          }
          catch (InvalidOperationException exception)
          {
            // An InvalidOperationException from RemoveSeries is wrapped as a UserErrorException
            // naming the document. Any other exception is captured unchanged.
            return ExceptionDispatchInfo.Capture(new UserErrorException(
              "The series could not be deleted from the document " + documentAndStorageName, exception));
          }
          catch (Exception exception)
          {
            return ExceptionDispatchInfo.Capture(exception);
          }
        }).ToList();

        // Once the last series is gone, the whole document is deleted instead of saving an empty
        // model.
        if (dataModel.NumberOfSeries > 0)
        {
          await m_calculatedSeriesRepository.Save(documentPath, dataModel, cancellationToken).ConfigureAwait(false);
        }
        else
        {
          await m_calculatedSeriesRepository.Delete(documentPath, cancellationToken).ConfigureAwait(false);
        }

        return removeResult;
      }
      catch (AggregateException aggregateException)
      {
        // A single-inner AggregateException is unwrapped. File-not-found and access-denied become
        // UserErrorException, while `throw` rethrows the original AggregateException, not the
        // unwrapped inner one.
        var exception = aggregateException.UnwrapIfSingle();

        switch (exception)
        {
          case FileNotFoundException fileNotFoundException:
            throw new UserErrorException("The document that contained the calculated series could not be deleted",
              fileNotFoundException);
          case UnauthorizedAccessException unauthorizedAccessException:
            throw new UserErrorException("The document that contained the calculated series could not be deleted",
              unauthorizedAccessException);
          default:
            throw;
        }
      }
    }

    /// <summary>
    /// A revision on the identifier takes precedence over the context's revision. Example:
    /// NameWithoutPrefix "store:doc:series" has its last colon at index 9, giving key ("store:doc",
    /// revision).
    /// </summary>
    private static (string documentAndStorageName, Revision? revision) DocumentAndStorageName(
      ItemIdentifier seriesName, CalculationContext? context)
    {
      var revision = seriesName.Revision ?? (context?.Revision);

      var indexOfColon = seriesName.NameWithoutPrefix.LastIndexOf(':');

      // An index of -1 (no colon) or 0 (leading colon) gives an empty key with no revision.
      // Splitting that empty key later fails the two-part check, so every name in that group gets
      // a failed result.
      if (indexOfColon < 1)
      {
        return (documentAndStorageName: string.Empty, revision: null);
      }

      // Requirement: consecutive requests for the same document name (same revision) must be handled by the same
      //              instance of the provider.
      return (documentAndStorageName: seriesName.NameWithoutPrefix.Substring(0, indexOfColon), revision);
    }

    /// <summary>
    /// Same key rule as the ItemIdentifier overload, used for deletion. Example: "store:doc:series"
    /// gives "store:doc", and "series" gives an empty string.
    /// </summary>
    private static string DocumentAndStorageName(string seriesName)
    {
      var indexOfColon = seriesName.LastIndexOf(':');

      if (indexOfColon < 1)
      {
        return string.Empty;
      }

      // Requirement: consecutive requests for the same document name (same revision) must be handled by the same
      //              instance of the provider.
      return seriesName.Substring(0, indexOfColon);
    }

    /// <summary>
    /// Returns the text after the last colon. With no colon, the index becomes -1 + 1 = 0 and the
    /// whole name is returned; for example, "store:doc:series" gives "series".
    /// </summary>
    private static string SeriesInDocumentName(string seriesName)
    {
      var indexOfColon = seriesName.LastIndexOf(':') + 1;

      return seriesName.Substring(indexOfColon);
    }

    /// <summary>
    /// Loads the series.
    /// </summary>
    /// <param name="documentAndStorageName">The source file name of the document.</param>
    /// <param name="revision">The revision of the requested document.</param>
    /// <param name="names">The names of the series to load.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A list of the download results.</returns>
    private async Task<IEnumerable<DownloadResult<Series>>> LoadSeriesFromOneDocument(string documentAndStorageName,
      Revision? revision, IReadOnlyCollection<ItemIdentifier> names, CalculationContext? calculationContext,
      CancellationToken cancellationToken)
    {
      m_logger.LogDebug($"Loading calculated series from document '{documentAndStorageName}'");

      try
      {
        var documentNameParts = documentAndStorageName.Split(StringConstants.ColonSeparator);

        if (documentNameParts.Length != 2)
        {
          throw new InvalidOperationException("Unknown format of document name: " + documentAndStorageName);
        }

        // A revision with a Release set fails every requested name without loading the document.
        if (revision is { Release: { } })
        {
          return Enumerable.Repeat(new DownloadResult<Series>(new DownloadException("Release is not supported")),
            names.Count);
        }

        var storageName = documentNameParts[0];
        var documentName = documentNameParts[1];

        var dataModel = await LoadOneDataModel(storageName, documentName, revision,
          calculationContext.CachePreferenceOrDownloadIfExpired(), cancellationToken).ConfigureAwait(false);

        m_logger.LogDebug($"The model for the calculated document '{documentAndStorageName}' is loaded");

        // Requested series are mapped to their analysis ids, with unknown ones dropped and
        // duplicates removed. This set limits the calculation to what the request needs.
        var targetAnalyses = names.Select(name => dataModel.GetAnalysisId(SeriesInDocumentName(name.NameWithoutPrefix))).WhereNotNull().ToHashSet();

        // The document description stays on the "Document" logical thread stack until the using
        // block is disposed.
        using (m_logger.LogicalThreadStacks["Document"]
          .Push("CalculatedSeriesDocument (" + dataModel.Id + "): " + dataModel.DocumentName))
        {
          CalculationResultSnapshot? analysesSnapshot = null;

          // With no known analyses, the snapshot stays null and each series is read from the model
          // with a null snapshot.
          if (targetAnalyses.Count > 0)
          {
            var updateContext = new CalculationContext(calculationContext, documentAndStorageName, revision)
            {
              CalculationType = CalculationKind.CalculateToTarget,
              TargetAnalyses = targetAnalyses
            };

            // The caller's token is not passed here, so cancelling the request does not stop a
            // calculation that has already started.
            analysesSnapshot =
              await dataModel.ManuscriptDataModel.CalculateAsync(updateContext, CancellationToken.None)
                .ConfigureAwait(false);
          }

          var result = new List<DownloadResult<Series>>(names.Count);

          // Each name gets exactly one result in request order. A failure on one series is
          // recorded as its own result and does not affect the others.
          foreach (var name in names)
          {
            try
            {
              m_usageCounter.Increment("Framework.Providers.CentralDatabaseProvider.LoadSeries.Calculated");

              m_logger.LogDebug($"Loading calculated series '{documentAndStorageName}:{name.NameWithoutPrefix}'");

              var downloadResult =
                LoadCalculatedSeries(dataModel, SeriesInDocumentName(name.NameWithoutPrefix), analysesSnapshot);

              result.Add(downloadResult);
            }
            catch (Exception exception)
            {
              m_logger.LogDebug(exception,
                $"There was an error loading series '{documentAndStorageName}:{name.NameWithoutPrefix}'");

              result.Add(new DownloadResult<Series>(new DownloadException(exception.Message, exception)));
            }
          }

          return result;
        }
      }
      catch (Exception ex)
      {
        // A whole-document failure is unwrapped when the aggregate holds a single inner exception.
        // Cancellation is rethrown as the originally caught exception. Any other failure gives
        // every name the same failed result instance, because Enumerable.Repeat reuses one object.
        if (ex is AggregateException aggregateException)
        {
          ex = aggregateException.UnwrapIfSingle()!;
        }

        if (ex.IsOperationCanceled())
        {
          throw;
        }

        m_logger.LogDebug(ex, $"There was an error loading series from document '{documentAndStorageName}'");

        return Enumerable.Repeat(new DownloadResult<Series>(new DownloadException(ex.Message, ex)), names.Count);
      }
    }

    /// <summary>
    /// Create a result containing the calculated series.
    /// </summary>
    /// <param name="dataModel">The data model.</param>
    /// <param name="seriesName">Name of the series in the document.</param>
    /// <param name="snapshot">The in memory snapshot from which the series is to be calculated.</param>
    internal static DownloadResult<Series> LoadCalculatedSeries(CalculatedSeriesDataModel dataModel,
      string seriesName, CalculationResultSnapshot? snapshot)
    {
      // A null series means the data model reported a problem, and its error message becomes the
      // download failure.
      var (series, errorMessage) = dataModel.GetCalculatedSeries(seriesName, snapshot);

      if (series == null)
      {
        return new DownloadResult<Series>(new DownloadException(errorMessage));
      }

      return DownloadResult.Create(series);
    }

    /// <summary>
    /// Creates the data model.
    /// </summary>
    private async Task<CalculatedSeriesDataModel> LoadOneDataModel(string storageName, string documentName, Revision? revision,
      CachePreference cachePreference, CancellationToken cancellationToken)
    {
      // The repository receives CreateNewCalculatedSeriesDataModel as a factory for the model it
      // fills. DocumentName is then set to "storage:document", which log scopes and messages use.
      var path = await ConstructPath(storageName, documentName).ConfigureAwait(false);

      var dataModel = await m_calculatedSeriesRepository.Load(path, revision, CreateNewCalculatedSeriesDataModel, cachePreference, cancellationToken).ConfigureAwait(false);

      dataModel.DocumentName = storageName + ":" + documentName;

      // The cast requires the container to resolve the concrete CalculatedSeriesDataModel. Any
      // other implementation raises InvalidCastException here.
      return (CalculatedSeriesDataModel)dataModel;
    }

    private async Task<Mri> ConstructPath(string storageName, string documentName)
    {
      // Picks the first calculated-series storage whose SeriesPrefix equals storageName and
      // combines its path with the document name plus ".mbndcalc". If no storage matches, the
      // chain yields null, and the throw faults the returned task.
      return (await m_providerConfigurationSource.LoadConfiguration().ConfigureAwait(false))
          .ListDefinitions(StorageGroup.CalculatedSeries)
          .FirstOrDefault(x => x.SeriesPrefix == storageName)?.Path
          .Combine(documentName + ".mbndcalc")
        ?? throw new InvalidOperationException(
          "Could not find the storage specified in series name: " + storageName + ":" + documentName);
    }

    /// <summary>
    /// Mirrors LoadSeriesFromOneDocument but returns entities. It uses an announce pass instead of
    /// a calculation, and has a separate path for calls made without a calculation context.
    /// </summary>
    private async Task<IEnumerable<DownloadResult<IEntity>>> LoadEntitiesFromOneDocument(string documentAndStorageName,
      Revision? revision, IReadOnlyCollection<ItemIdentifier> names, CalculationContext? calculationContext,
      CancellationToken cancellationToken)
    {
      try
      {
        var documentNameParts = documentAndStorageName.Split(StringConstants.ColonSeparator);

        if (documentNameParts.Length != 2)
        {
          throw new InvalidOperationException("Unknown format of document name: " + documentAndStorageName);
        }

        if (revision is { Release: { } })
        {
          return Enumerable.Repeat(new DownloadResult<IEntity>(new DownloadException("Release is not supported")),
            names.Count);
        }

        var storageName = documentNameParts[0];
        var documentName = documentNameParts[1];

        var dataModel = await LoadOneDataModel(storageName, documentName, revision,
          calculationContext.CachePreferenceOrDownloadIfExpired(), cancellationToken).ConfigureAwait(false);

        // Without a context, no announce runs. Each name is looked up among stored entities by its
        // calculated-series name, and missing ones get a "Not found" failure.
        if (calculationContext == null)
        {
          return names.Select(n => dataModel.GetStoredEntity(Identifier.GetCalculatedSeriesName(n.Name)))
            .Select(e => e == null
              ? new DownloadResult<IEntity>(new DownloadException("Not found"))
              : DownloadResult.Create(e));
        }

        var targetAnalyses = names
          .Select(name => dataModel.GetAnalysisId(SeriesInDocumentName(name.NameWithoutPrefix)))
          .WhereNotNull().ToHashSet();

        using (m_logger.LogicalThreadStacks["Document"]
          .Push("CalculatedSeriesDocument Announce (" + dataModel.Id + "): " + dataModel.DocumentName))
        {
          // Unlike the series path, the announce runs even when targetAnalyses is empty.
          var updateContext = new CalculationContext(calculationContext, documentAndStorageName, revision)
          {
            CalculationType = CalculationKind.AnnounceToTarget,
            TargetAnalyses = targetAnalyses
          };

          var snapshot = await dataModel.ManuscriptDataModel.AnnounceAsync(updateContext, CancellationToken.None)
            .ConfigureAwait(false);

          var result = new List<DownloadResult<IEntity>>(names.Count);

          foreach (var name in names)
          {
            try
            {
              var seriesName = SeriesInDocumentName(name.NameWithoutPrefix);

              var (entity, errorMessage) = dataModel.GetEntity(seriesName, snapshot);

              if (entity == null)
              {
                throw new DownloadException(errorMessage);
              }

              result.Add(DownloadResult.Create(entity));
            }
            catch (Exception e)
            {
              // Per-name failures are unwrapped the same way as document failures, so the result
              // carries the inner message.
              if (e is AggregateException aggregateException)
              {
                e = aggregateException.UnwrapIfSingle()!;
              }

              result.Add(new DownloadResult<IEntity>(new DownloadException(e.Message, e)));
            }
          }

          return result;
        }
      }
      catch (Exception ex)
      {
        // Same document-level handling as for series: cancellation propagates, and any other
        // failure fails every requested name.
        if (ex is AggregateException aggregateException)
        {
          ex = aggregateException.UnwrapIfSingle()!;
        }

        if (ex.IsOperationCanceled())
        {
          throw;
        }

        return Enumerable.Repeat(new DownloadResult<IEntity>(new DownloadException(ex.Message, ex)), names.Count);
      }
    }

    /// <summary>
    /// Resolves from the child container built in the constructor. It supplies fresh data models
    /// for loads and deletes.
    /// </summary>
    private readonly IPerDocumentResolver m_resolver;
    private readonly ICalculatedSeriesRepository m_calculatedSeriesRepository;

    // Requirement: Cannot use the shared IStorageProvider, which would already be resolved.
    private readonly IProviderConfigurationSource m_providerConfigurationSource;
    /// <summary>
    /// Counts one use per calculated series load attempt, including attempts that then fail.
    /// </summary>
    private readonly IUsageCounter m_usageCounter;
    private readonly ILogger m_logger;
  }
}
