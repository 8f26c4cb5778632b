/*
 * Runs the My lists activity panel. An add helper turns selected entities into quoted key
 * expressions and adds them to the active list document. The enabled state of the add controls
 * follows the active document and the helper's selection. Text searches aimed at this activity are
 * handed to the search browser region, and routed commands are passed on to a RoutedCommandHelper.
 */
namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
  using System;
  using System.Linq;
  using System.Windows;
  using ZallaRen.AccountSettings;
  using ZallaRen.Common.Entities;
  using ZallaRen.Communication.Entity;
  using ZallaRen.WpfClient;
  using ZallaRen.WpfClient.Activities;
  using ZallaRen.WpfClient.Documents;
  using ZallaRen.WpfClient.Infrastructure;
  using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
  using ZallaRen.WpfClient.Modules.MruBrowser;
  using ZallaRen.WpfClient.Modules.Notifications;
  using ZallaRen.WpfClient.Modules.SearchFiltering;
  using ZallaRen.WpfClient.Settings;
  using ZallaRen.WpfClient.Utilities;
  using ZallaRen.WpfClient.ViewModels;
  using Belnetor.MainApp.Documents;
  using Prism.Events;
  using Prism.Regions;

  /// <summary>
  ///   The MyListsActivity ViewModel.
  /// </summary>
  public sealed class MyListsActivityViewModel : ViewModel<IView<MyListsActivityViewModel>>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>, ICommandTarget
  {
    /// <summary>
    /// PreviewExecute, Execute and CanExecute all pass their arguments here.
    /// </summary>
    private readonly ICommandTarget m_routedCommandHelper;
    private readonly Activity m_activity;
    private readonly IDocumentCollection m_documents;

    /// <summary>
    ///   Initializes a new instance of the <see cref="MyListsActivityViewModel"/> class.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="eventAggregator">The event aggregator.</param>
    /// <param name="activity">The activity.</param>
    /// <param name="documents">The documents.</param>
    /// <param name="availableMacros">The available macros.</param>
    /// <param name="state">The state.</param>
    public MyListsActivityViewModel(IView<MyListsActivityViewModel> view, IEventAggregator eventAggregator, Activity activity, IDocumentCollection documents, AvailableMacrosForMultipleEntitiesProviderViewModel availableMacros, MyListsViewModelState state)
      : base(view)
    {
      m_activity = activity;

      m_documents = documents;

      State = state;

      m_routedCommandHelper = new RoutedCommandHelper();

      // Selected entities are mapped through KeyExpressionFromEntity and added to the active
      // document cast to MyListDocument. When there is no active document, the null-conditional
      // call adds nothing.
      AddHelper = new AddAndShowMacrosHelper(eventAggregator, 6, availableMacros, e => ((MyListDocument)m_documents.ActiveDocument)?.Add(e.Select(KeyExpressionFromEntity)), null, State, true, false);
      // CanAddEntity and CanAddEntities read the active document, so a change of it raises both
      // again for bindings.
      m_documents.PropertyChanged += (_, e) =>
      {
        if (e.PropertyName == nameof(IDocumentCollection.ActiveDocument))
        {
          OnPropertyChanged(nameof(CanAddEntity));
          OnPropertyChanged(nameof(CanAddEntities));
        }
      };

      // The tab index decides whether the Add button shows and whether adding is allowed.
      AddHelper.Observe(nameof(AddAndShowMacrosHelper.SelectedTabIndex), () =>
      {
        OnPropertyChanged(nameof(ShowAddButton));
        OnPropertyChanged(nameof(CanAddEntities));

        // Selecting tab 5 publishes ForceRecentExpressionInitializeEvent.
        if (AddHelper.SelectedTabIndex == 5)
        {
          eventAggregator.GetEvent<ForceRecentExpressionInitializeEvent>().Publish();
        }
      });

      // Selection changes only affect CanAddEntities.
      AddHelper.Observe(nameof(AddAndShowMacrosHelper.AnySelected), () => OnPropertyChanged(nameof(CanAddEntities)));

      eventAggregator.GetEvent<PerformTextSearchEvent>().Subscribe(HandleSearchForEntitySeries);
      View.Model = this;
    }
    private void HandleSearchForEntitySeries(PerformTextSearchPayload payload)
    {
      // The search event goes to every subscriber, so payloads for other activities are ignored.
      if (payload.Activity != Activity)
        return;

      IRegionManager regionManager = RegionManager.GetRegionManager((DependencyObject)View);

      Activity.IsMaximized = false;

      // Single throws unless the SearchBrowser region has exactly one active view. If that view is
      // a GenericSearchActivityViewModel, tab 1 is selected, its filters are cleared, and the
      // search is handed over; otherwise nothing more happens after un-maximizing.
      if (regionManager.Regions["SearchBrowser"].ActiveViews.Single() is GenericSearchActivityViewModel searchActivityViewModel)
      {
        AddHelper.SelectedTabIndex = 1;
        searchActivityViewModel.Filtering.ClearCommand.Execute(null);

        searchActivityViewModel.HandleSearchForEntitySeries(payload);
      }
    }

    /// <inheritdoc/>
    public IActivity Activity => m_activity;

    /// <summary>
    /// Read from the activity on each access, not stored here.
    /// </summary>
    public MyListsStorageViewModel MyListsStorageViewModel => m_activity.MyListsStorageViewModel;

    /// <summary>
    ///   Gets the state.
    /// </summary>
    public MyListsViewModelState State { get; }

    /// <summary>
    ///   Gets the main menu.
    /// </summary>
    public object MainMenu { get; }

    /// <summary>
    ///   Gets the tool bar.
    /// </summary>
    public object ToolBar { get; }

    /// <summary>
    ///   Gets a value indicating whether an entity can be added.
    /// </summary>
    public bool CanAddEntity => m_documents.ActiveDocument != null;

    /// <summary>
    ///   Gets a value indicating whether entities can be added.
    /// </summary>
    public bool CanAddEntities => AddHelper.AnySelected && m_documents.ActiveDocument is MyListDocument doc && AddHelper.IsRegion == (doc.Path.FileExtension == ".mbsf");

    /// <summary>
    ///   Gets a value indicating whether to show the Add button.
    /// </summary>
    public bool ShowAddButton => AddHelper.SelectedTabIndex != 0;

    /// <summary>
    ///   Gets the header information.
    /// </summary>
    public ExtendedHeader HeaderInfo => new ExtendedHeader
    {
      IconicBrushId = "MyListsIconicBrush",
      Title = "My lists",
      ToolTip = "Manage private and shared lists."
    };

    /// <inheritdoc/>
    public void PreviewExecute(System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      m_routedCommandHelper.PreviewExecute(e);
    }

    /// <inheritdoc/>
    public void Execute(System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      m_routedCommandHelper.Execute(e);
    }

    /// <inheritdoc/>
    public void CanExecute(System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      m_routedCommandHelper.CanExecute(e);
    }

    /// <summary>
    /// Set once in the constructor. Its SelectedTabIndex drives ShowAddButton, and with AnySelected
    /// it drives CanAddEntities.
    /// </summary>
    public AddAndShowMacrosHelper AddHelper { get; }

    /// <summary>
    /// Builds the key text for an entity: its quoted preferred name, followed by the revision in
    /// braces when the identifier is an EntityIdentifier with a revision. A missing name is quoted
    /// as an empty string, and other identifier types get no revision part.
    /// </summary>
    internal static string KeyExpressionFromEntity(IEntityIdentifier entity)
    {
      var name = Identifier.Quote(entity.PreferredName() ?? string.Empty);
      var revision = (entity as EntityIdentifier)?.Revision;

      // Adding null to a string adds nothing, so without a revision the result is only the quoted
      // name.
      return name + (revision.HasValue ? "{" + revision.Value.ToShortString() + "}" : null);
    }
  }
}
