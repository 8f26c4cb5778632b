/*
 * Backs the view that lists the user's recently used expressions, either series or in-house lists,
 * and the commands that act on the rows selected there. Update rebuilds MruList whenever the
 * store's expression collection changes or a refresh or force-initialize event is published. It
 * reuses rows that already exist and loads only new expressions, with lists and series loaded by
 * separate catalogs off the calling thread. It then returns to the captured context to assign
 * highlights and macros before swapping the whole list in one call. Most commands take the
 * selection as an IList and publish aggregator events rather than changing the store directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Lists;
using ZallaRen.Browse;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.EntityRestrictions;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage;
using ZallaRen.Translations;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ActionBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Modules.EntityFavorites;
using ZallaRen.WpfClient.Modules.EntityHighlighting;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Documents;
using Prism.Commands;
using Prism.Events;

namespace Belnetor.MainApp.Modules.RecentExpressions
{
  public class MruBrowserViewModel : ViewModel<IView<MruBrowserViewModel>>
  {
    private readonly RecentExpressionsStore m_recentExpressions;
    private readonly IEntityCatalog m_entityCatalog;
    private readonly ITitleGenerator m_titleGenerator;
    private readonly IMyListCatalog m_myListCatalog;
    private readonly IErrorSink m_errorSink;
    private readonly IDictionaryAttributeCollectionSource m_attributeSource;
    private readonly IEntityHighlightManager m_entityHighlightManager;
    private readonly IResolver m_resolver;
    private readonly IAvailableMacrosProvider m_macroProvider;
    private readonly IEventAggregator m_eventAggregator;
    private readonly MyListTranslator m_myListTranslator;
    private readonly IAccountRoleSource m_accessProvider;
    private readonly IStorageRepository m_storageRepository;
    private readonly IEditEntityFavoriteController m_entityFavoriteController;
    private readonly ITimeChartPreviewProvider m_previewProvider;
    private readonly IDbLanguageAccessor m_dbLanguageAccessor;
    private readonly IEntityRestrictionsDownloader m_entityRestrictions;
    /// <summary>
    /// Rows shown in the view, one GroupedEntityViewModel per recent expression; only Update
    /// replaces its contents, and it does so in a single ReplaceAllWith call.
    /// </summary>
    public MultipleChangeObservableCollection<GroupedEntityViewModel> MruList { get; } = new MultipleChangeObservableCollection<GroupedEntityViewModel>();
    private const string DefaultEmptyListCueBanner = "Here you will see a list of the most recently used series.";
    private const string LoadingCueBanner = "Loading recent expressions...";
    /// <summary>
    /// Starts as the default text; Update swaps in the loading text while an empty list is being
    /// filled and always restores the default in its finally block.
    /// </summary>
    private string m_emptyListCueBanner = DefaultEmptyListCueBanner;

    public MruBrowserViewModel(
      IView<MruBrowserViewModel> view,
      RecentExpressionsStore recentExpressions,
      IEntityCatalog entityCatalog,
      ITitleGenerator titleGenerator,
      IMyListCatalog myListCatalog,
      IErrorSink errorSink,
      IDictionaryAttributeCollectionSource attributeSource,
      IGridViewColumnSelectionController columnSelectionController,
      IEntityHighlightManager entityHighlightManager,
      ReferencedDocumentProviderViewModel referencedDocuments,
      IResolver resolver,
      AddSeriesWithRevisionsProviderViewModel addSeriesWithRevisionsProvider,
      IAvailableMacrosProvider macroProvider,
      IEventAggregator eventAggregator,
      MyListTranslator myListTranslator,
      IAccountRoleSource accessProvider,
      IStorageRepository storageRepository,
      IEditEntityFavoriteController entityFavoriteController,
      ITimeChartPreviewProvider previewProvider,
      IDbLanguageAccessor dbLanguageAccessor,
      IEntityRestrictionsDownloader entityRestrictions)
      : base(view)
    {
      // The view is handed this instance as its model before any field is set, so the view must
      // not read state during that assignment.
      view.Model = this;
      m_recentExpressions = recentExpressions;
      m_entityCatalog = entityCatalog;
      m_titleGenerator = titleGenerator;
      m_myListCatalog = myListCatalog;
      m_errorSink = errorSink;
      m_attributeSource = attributeSource;
      ColumnSelectionController = columnSelectionController;
      m_entityHighlightManager = entityHighlightManager;
      m_previewProvider = previewProvider;
      m_dbLanguageAccessor = dbLanguageAccessor;
      m_entityRestrictions = entityRestrictions;
      CopyCommand = new DelegateCommand<object>(ExecuteCopyCommand);
      ShowRevisionHistoryCommand = new DelegateCommand<IList>(ExecuteShowRevisions, CanExecuteShowRevisions);
      ShowTimeSeriesInformation = new DelegateCommand<IList>(ExecuteShowTimeSeriesInformation, CanExecuteShowTimeSeriesInformation);
      AddFavoriteCommand = new DelegateCommand<IList>(ExecuteAddFavorite, CanAddFavorite);
      DeleteCommand = new DelegateCommand<IList>(ExecuteDeleteCommand);
      ReplaceSeries = new DelegateCommand<IList>(ExecuteReplaceSeries, CanExecuteReplaceSeries);
      // Both providers act on the first grouped row of a selection, keyed by its preferred name;
      // ReferencedDocuments also gets LoadListReferences to find the files that refer to that
      // name.
      referencedDocuments.Initialize(list => list.OfType<GroupedEntityViewModel>().FirstOrDefault()?.PreferredName(), LoadListReferences);
      ReferencedDocuments = referencedDocuments;
      addSeriesWithRevisionsProvider.Initialize(list => list.OfType<GroupedEntityViewModel>().FirstOrDefault()?.PreferredName());
      AddSeriesWithRevisionsProvider = addSeriesWithRevisionsProvider;
      m_macroProvider = macroProvider;
      m_eventAggregator = eventAggregator;
      m_myListTranslator = myListTranslator;
      m_accessProvider = accessProvider;
      m_storageRepository = storageRepository;
      m_entityFavoriteController = entityFavoriteController;
      m_resolver = resolver;
      // Every change to the store starts a fresh Update; because Update is async void, overlapping
      // changes can run several reloads at once.
      m_recentExpressions.Expressions.CollectionChanged += (_, _) => Update();
      eventAggregator.GetEvent<RefreshSeriesListsEvent>().Subscribe(Update);
      eventAggregator.GetEvent<ForceRecentExpressionInitializeEvent>().Subscribe(Update);
    }

    public static bool ShowLocationsInSeriesList => false;

    public static string AddOrEditDescription => "Add to favorites list...";

    public static string AddOrEditGestureText => null;

    public string EmptyListCueBanner
    {
      get => m_emptyListCueBanner;

      set => UpdateProperty(ref m_emptyListCueBanner, value);
    }

    private bool CanAddFavorite(IList arg)
    {
      // Enabled only when at least one selected row wraps an entity instance; rows for lists or
      // unresolved names alone leave it disabled.
      return arg is not null && arg.OfType<GroupedEntityViewModel>().Where(x => x.Entity is EntityInstanceThatHasAnInstanceViewModel).Any();
    }

    private void ExecuteAddFavorite(IList arg)
    {
      // Rows that are not entity instances are dropped, so the dialog is opened only with resolved
      // entities and is skipped when none remain.
      var selectedEntities = arg.OfType<GroupedEntityViewModel>().Select(x => x.Entity).OfType<EntityInstanceThatHasAnInstanceViewModel>().Select(x => x.PreferredName()).ToList();
      if (selectedEntities.Count != 0)
      {
        m_entityFavoriteController.ShowDialog(selectedEntities, null, null);
      }
    }

    public IEntityBrowserState State { get; set; }

    public ReferencedDocumentProviderViewModel ReferencedDocuments { get; }

    public ICommand ShowRevisionHistoryCommand { get; }

    public ICommand DeleteCommand { get; }

    private void ExecuteDeleteCommand(IList arg)
    {
      // The query over the selection is deferred, so subscribers of the delete event enumerate the
      // selected rows when they consume the payload.
      var expressions = arg.OfType<GroupedEntityViewModel>().Select(x => x.PreferredName());
      m_eventAggregator.GetEvent<DeleteRecentExpressionsEvent>().Publish(expressions);
    }

    public AddSeriesWithRevisionsProviderViewModel AddSeriesWithRevisionsProvider { get; }
    public bool CanAddWithRevisions => HasAccessToRevisions;

    private async Task<IReadOnlyList<ReferringFileItem>> LoadListReferences(string name)
    {
      // Each step awaits with ConfigureAwait(true) to stay on the captured context, chaining from
      // name to storage path to file item to the list of referrers.
      TaskUtilities.VerifyAccess();
      var mri = await m_myListTranslator.GetPathFromIdentifier(name).ConfigureAwait(true);
      var fileItem = await m_storageRepository.ReadFileItem(mri, CancellationToken.None).ConfigureAwait(true);
      return await fileItem.GetReferrers(CancellationToken.None).ConfigureAwait(true);
    }

    private void ExecuteShowRevisions(IList commandParameter)
    {
      // Only the first grouped row is used even when several are selected; a selection without
      // grouped rows does nothing.
      var selectedExpression = (commandParameter.OfType<GroupedEntityViewModel>().FirstOrDefault())?.PreferredName();
      if (selectedExpression is not null)
      {
        m_resolver.Resolve<ISeriesRevisionHistoryController>().ShowDialogForSeries(selectedExpression);
      }
    }

    private bool CanExecuteShowRevisions(IList commandParameter)
    {
      // Needs the revisions feature, exactly one selected item, and that item must be a grouped
      // row wrapping an entity instance whose meta attributes report revisions; a single list row
      // fails the pattern and disables the command.
      return HasAccessToRevisions && commandParameter is { Count: 1 }
        && commandParameter[0] is GroupedEntityViewModel { Entity: EntityInstanceThatHasAnInstanceViewModel timeSeriesViewModel }
        && timeSeriesViewModel.Entity.MetaAttributes.HasRevisions();
    }

    public ICommand ShowTimeSeriesInformation { get; }

    private void ExecuteShowTimeSeriesInformation(IList commandParameter)
    {
      // Filters the selection by IEntityIdentifier with EntityType "TimeSeries"; when nothing
      // matches, no event is published.
      List<IEntityIdentifier> selectedSeries = commandParameter?.OfType<IEntityIdentifier>().Where(x => x.EntityType == "TimeSeries").ToList();

      if (selectedSeries?.Count > 0)
      {
        m_eventAggregator.GetEvent<ShowSeriesInformationEvent>().Publish(new ShowSeriesInformationEventPayload(selectedSeries));
      }
    }

    private bool CanExecuteShowTimeSeriesInformation(IList commandParameter)
    {
      return commandParameter is not null && commandParameter.OfType<GroupedEntityViewModel>().Where(x => x.EntityType == "TimeSeries").Any();
    }

    public ICommand ReplaceSeries { get; }

    private void ExecuteReplaceSeries(IList commandParameter)
    {
      // The Execute path repeats the single-item check from CanExecuteReplaceSeries because
      // Execute can be invoked without CanExecute having been consulted.
      if (commandParameter == null || commandParameter.Count != 1)
      {
        return;
      }

      // A single selected row that is not a "TimeSeries" returns here, so the enabled command can
      // still do nothing for a list row.
      var selectedSeries = commandParameter.OfType<GroupedEntityViewModel>().Where(x => x.EntityType == "TimeSeries").FirstOrDefault();
      if (selectedSeries == null)
      {
        return;
      }

      m_eventAggregator.GetEvent<ShowReplaceSeriesEvent>().Publish(new ShowReplaceSeriesEventPayload(selectedSeries.PreferredName(), selectedSeries.Description));
    }

    private bool CanExecuteReplaceSeries(IList commandParameter)
    {
      // Checks only that exactly one item is selected; the type check happens in
      // ExecuteReplaceSeries.
      return commandParameter != null && commandParameter.Count == 1;
    }

    /// <summary>
    /// Queried from the role source on every read, with no caching, so CanAddWithRevisions and
    /// CanExecuteShowRevisions reflect the current account roles.
    /// </summary>
    public bool HasAccessToRevisions => m_accessProvider.HasAccess("FeatureRevisions");

    private void ExecuteCopyCommand(object obj)
    {
      // Anything that is not an enumerable, including null, is ignored.
      if (!(obj is IEnumerable col))
      {
        return;
      }

      // The copy uses PrimaryName, while the other commands use PreferredName; an empty selection
      // skips the helper entirely.
      var expressions = col.OfType<GroupedEntityViewModel>().Select(x => new ExpressionDescription(x.PrimaryName, x.Description)).ToList();
      if (expressions.Count > 0)
      {
        ExpressionCopyHelper.SetExpressions(expressions, m_errorSink);
      }
    }

    public IGridViewColumnSelectionController ColumnSelectionController { get; }

    public ICommand CopyCommand { get; }
    /// <summary>
    /// The argument is not read; any exception is caught and reported through the error sink, so a
    /// failed reload leaves the previous rows on screen.
    /// </summary>
    public async void Update(object arg = null)
    {
      TaskUtilities.VerifyAccess();
      try
      {
        // The loading banner is shown only when nothing is displayed yet; a refresh of a filled
        // list keeps the current rows visible instead.
        if (!MruList.Any())
        {
          EmptyListCueBanner = LoadingCueBanner;
        }

        // Existing rows are keyed by preferred name so they can be reused without reloading; two
        // rows with the same name would make ToDictionary throw, which the catch reports.
        var existing = MruList.ToDictionary(e => e.PreferredName());
        // The first lambda classifies each expression and the second turns a group of expressions
        // sharing one classification into rows; the awaited result is the full row list.
        var list = await m_recentExpressions.Expressions.SliceAndSplice(expression =>
        {
          // The existing check comes first, so a known expression is reused even if it is a list
          // identifier.
          if (existing.TryGetValue(expression, out _))
          {
            return LoadInfo.Existing;
          }

          // Expressions that are not in-house list identifiers are treated as series and go to the
          // entity catalog.
          if (!Identifier.IsInHouseList(expression))
          {
            return LoadInfo.Series;
          }

          return LoadInfo.List;
        }, async (loadInfo, expressions) =>
        {
          // Moves the loader onto the default task scheduler so catalog calls and view-model
          // construction do not run on the calling thread.
          await TaskScheduler.Default;
          switch (loadInfo)
          {
            case LoadInfo.Existing:
              // Indexing cannot miss here, since only keys found in existing were classified as
              // Existing.
              return expressions.Select(e => existing[e]);
            case LoadInfo.List:
            {
              // Zip pairs each expression with its result by position; if the catalog returned
              // fewer results, the extra expressions would get no row.
              var info = await m_myListCatalog.LoadLists(expressions, CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false);
              return expressions.Zip(info, (e, l) =>
                {
                  var data = l.Data;
                  if (data != null)
                  {
                    // When a list has no description of its own, the default description is used
                    // instead.
                    var description = data.Description ?? data.DefaultDescription;
                    return new GroupedEntityViewModel(
                      new EntityGroupDescription(new StringWithTranslation(description), m_dbLanguageAccessor), new RecentListViewModel(new(description), e, m_dbLanguageAccessor));
                  }

                  // A list that did not load becomes a plain row named by the raw expression, with
                  // OriginalName keeping that expression.
                  return new GroupedEntityViewModel(
                    new EntityGroupDescription(new StringWithTranslation(e), m_dbLanguageAccessor), new[] { new EntityViewModel(new(e), dbLanguageAccessor: m_dbLanguageAccessor) }) { OriginalName = e };
                })
                .ToList();
            }
            default:
            {
              var items = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(expressions, null, CancellationToken.None)).ConfigureAwait(false);
              // Titles are generated for every loaded entity concurrently, and the results keep
              // the order of the expressions.
              return await Task.WhenAll(expressions.Zip(items, async (e, r) =>
              {
                var entity = r.Data;
                if (entity != null)
                {
                  var title = await m_titleGenerator.GetTitleForEntity(entity).ConfigureAwait(false);
                  // OriginalName keeps the expression as typed, which may differ from the
                  // generated title, and Source marks the row as coming from recent expressions.
                  var entityInstanceThatHasAnInstanceView = new EntityInstanceThatHasAnInstanceViewModel(new(title), entity, false, 0, false, false, false, false, m_attributeSource, m_titleGenerator, m_dbLanguageAccessor, m_entityRestrictions)
                  {
                    OriginalName = e,
                    Source = EntitySourceInformation.RecentExpressions
                  };
                  entityInstanceThatHasAnInstanceView.EnablePreview(m_previewProvider);
                  return new GroupedEntityViewModel(
                    new EntityGroupDescription(new StringWithTranslation(title), m_dbLanguageAccessor), entityInstanceThatHasAnInstanceView);
                }

                // A series that did not resolve becomes a plain placeholder row, like an unloaded
                // list.
                return new GroupedEntityViewModel(new EntityGroupDescription(new StringWithTranslation(e), m_dbLanguageAccessor), new[] { new EntityViewModel(new(e), dbLanguageAccessor: m_dbLanguageAccessor) }) { OriginalName = e };
              })).ConfigureAwait(false);
            }
          }
        })
        .ConfigureAwait(true);

        // Highlights and macros apply only to rows wrapping entity instances; list rows and
        // placeholders are skipped.
        var entities = list.Select(e => e.Entity).OfType<EntityInstanceThatHasAnInstanceViewModel>().ToList();
        foreach (var entity in entities)
        {
          // Reused rows keep their earlier highlights, so these are cleared before new ones are
          // assigned to avoid duplicates or stale marks.
          entity.RemoveHighlights(HighlightProviderType.OnlyHighlightsProvider);
        }
        await m_entityHighlightManager.AssignHighlights(entities, CancellationToken.None).ConfigureAwait(true);

        // Macros are requested only for rows that have not already finished loading them, so
        // reused rows are not reloaded.
        m_macroProvider.LoadAvailableMacros(entities.Where(x => !x.FinishedLoadingMacros));
        // Everything is swapped in one call after all loading succeeds, so an exception anywhere
        // earlier leaves MruList unchanged.
        MruList.ReplaceAllWith(list);
      }
      catch (Exception ex)
      {
        m_errorSink.ReportError(ex, "Failed to load recent expressions");
      }
      finally
      {
        // Runs after both success and failure, so an empty result or a failed load shows the
        // default hint rather than the loading text.
        EmptyListCueBanner = DefaultEmptyListCueBanner;
      }
    }

    public ICommand AddFavoriteCommand { get; }

    /// <summary>
    /// Routes each expression in Update: reuse an existing row, load a series from the entity
    /// catalog, or load an in-house list from the list catalog.
    /// </summary>
    private enum LoadInfo
    {
      Existing,
      Series,
      List
    }
  }
}
