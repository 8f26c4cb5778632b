/*
 * Pairs a browse tree of in-house series with an editor view model chosen per series provider.
 * When the tree's selected root node changes, it finds the provider by prefix, resolves that
 * provider's editor by provider name, checks write access and stores the provider, its editability
 * and its editor. These three values are shared state: the create, delete, move/copy and select
 * commands read them in their CanExecute checks and act through the editor. It also subscribes to
 * EditInHouseSeriesEvent. For a delete payload it deletes the named series through editor
 * controllers grouped by prefix; otherwise it opens one series and selects its provider's tree.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using ZallaRen.DataSeries;
using ZallaRen.Providers;
using ZallaRen.Translations;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Prism.Events;

namespace Belnetor.MainApp.Modules.MySeriesActivity.ViewModels
{
    public sealed class SeriesProviderViewModel : ViewModelBase
    {
        private readonly IErrorSink m_errorSink;
        private readonly IResolver m_resolver;
        private readonly ISeriesProviderManager m_seriesProviders;
        private readonly IProgressTrackerController m_progressTrackerController;
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;

        /// <summary>
        /// The editor for the current provider and the provider itself; the handlers assign them
        /// together.
        /// </summary>
        private ISeriesProviderEditorViewModel? m_selectedProvider;
        private ISeriesProvider? m_provider;
        /// <summary>
        /// The raw parameter of the last select command, either a single identifier or a list of
        /// them. It is null when that parameter held no identifier.
        /// </summary>
        private object? m_lastSelection;
        private bool m_isCurrentProviderEditable;

        public SeriesProviderViewModel(
            IView<SeriesProviderViewModel> view,
            IResolver resolver, 
            ISeriesProviderManager seriesProviders, 
            ISeriesProviderViewModelState viewModelState, 
            IEntityBrowseViewModel entityBrowseViewModel, 
            IEventAggregator eventAggregator, 
            IErrorSink errorSink, 
            IProgressTrackerController progressTrackerController,
            IDbLanguageAccessor dbLanguageAccessor
            )
        {
            View = view;
            m_resolver = resolver;
            m_seriesProviders = seriesProviders;
            m_progressTrackerController = progressTrackerController;
            m_dbLanguageAccessor = dbLanguageAccessor;

            SelectEntitiesCommand = new DelegateCommand<object?>(ExecuteSelectEntities, a => SelectedProvider != null);
            CreateNewSeriesCommand = new DelegateCommand<object?>(ExecuteCreateNewSeries, CanCreateNewSeries);
            DeleteSelectEntitiesCommand = new DelegateCommand<object?>(ExecuteDeleteSelectEntities, CanExecuteDeleteSeries);
            // ObservesProperty re-queries this command whenever SelectedProvider changes. The
            // create and delete commands are instead refreshed by hand, in the
            // IsCurrentProviderEditable setter and the handlers.
            MoveOrCopyInHouseSeriesCommand = new DelegateCommand<object?>(ExecuteMoveOrCopyInHouseSeries, a => SelectedProvider?.SupportsMoveOrCopy ?? false)
                .ObservesProperty(() => SelectedProvider);
            State = viewModelState;
            BrowseTree = entityBrowseViewModel;
            m_errorSink = errorSink;
            BrowseTree.BrowseMode = BrowseMode.Browse;
            BrowseTree.TreeName = "inhouse";
            BrowseTree.Header = "Time series";
            // The browser state is resolved under the key "SeriesProviderViewModel", taken from
            // the type name.
            BrowseTree.State = m_resolver.Resolve<IEntityBrowserState>(typeof(SeriesProviderViewModel).Name);
            BrowseTree.PropertyChanged += HandleExcelSeriesBrowserPropertyChanged;

            // The subscription is made before the tree reloads, and the view receives its model
            // only at the end, once every command and the tree are configured.
            eventAggregator.GetEvent<EditInHouseSeriesEvent>().Subscribe(HandleEditInHouseSeriesEvent);
            BrowseTree.Reload();
            view.Model = this;
        }

        private bool CanCreateNewSeries(object? arg) 
            => m_provider != null && IsCurrentProviderEditable;

        /// <summary>
        /// Blocks the calling thread on task.Result after handing the task to the progress tracker.
        /// A fault in SupportsEditing surfaces as an AggregateException, which the root-node
        /// handler catches and treats as not editable.
        /// </summary>
        private bool IsProviderEditable(ISeriesProvider provider)
        {
            if (provider is IEditSeriesProvider editSeriesProvider)
            {
                var task = editSeriesProvider.SupportsEditing();
                m_progressTrackerController.ShowProgressTracker(task, message: "Verifying write access");
                return task.Result;
            }

            return true;
        }

        public ICommand MoveOrCopyInHouseSeriesCommand { get; }
        /// <summary>
        /// Passes a materialized list of the current selection to the editor. It does nothing when
        /// the editor does not support move or copy.
        /// </summary>
        private void ExecuteMoveOrCopyInHouseSeries(object obj)
        {
            var list = GetSelectedEntities();
            var selectedProvider = SelectedProvider!;
            if (list == null || !selectedProvider.SupportsMoveOrCopy)
                return;            

            selectedProvider.MoveOrCopy(list.ToList());            
        }

        /// <summary>
        /// Focuses the passed control as a side effect so that routed commands reach it. Delete is
        /// enabled only with a selection and an editable provider.
        /// </summary>
        private bool CanExecuteDeleteSeries(object? arg)
        {
            if (arg is ContentControl contentControl && !contentControl.IsFocused)
                contentControl.Focus(); //we need to update the s focus to be able to carry executed events for toolbar etc

            return m_lastSelection is { } && IsCurrentProviderEditable;
        }

        public DelegateCommand<object?> DeleteSelectEntitiesCommand { get; }
        /// <summary>
        /// After deleting, the editor is re-initialized with no series (null name) and the tree's
        /// series list is refreshed, so deleted series no longer appear in either.
        /// </summary>
        private void ExecuteDeleteSelectEntities(object? obj)
        {
            var list = GetSelectedEntities();
            if (list == null)
                return;

            SelectedProvider!.Delete(list.ToList());
            SelectedProvider!.Initialize(m_provider!, null);
            BrowseTree.RefreshSeriesList();
        }

        /// <summary>
        /// With no selection it returns an empty sequence. A list of three identifiers yields all
        /// three through Cast, which throws InvalidCastException on a non-identifier element. A
        /// single object is cast directly.
        /// </summary>
        private IEnumerable<IEntityIdentifier>? GetSelectedEntities()
        {
            if (m_lastSelection == null)
                return Enumerable.Empty<IEntityIdentifier>();

            if (m_lastSelection is IList list)
            {
                return list.Cast<IEntityIdentifier>();
            }

            return new[] {(IEntityIdentifier) m_lastSelection};
        }

        public ISeriesProviderViewModelState State { get; }

        public DelegateCommand<object?> CreateNewSeriesCommand { get; }
        private void ExecuteCreateNewSeries(object? obj) => m_selectedProvider!.CreateNewSeries();

        public ICommand SelectEntitiesCommand { get; }
        private void ExecuteSelectEntities(object? obj)
        {
            try
            {
                if (!TryGetEntityIdentifier(obj, out var pick))
                {
                    m_lastSelection = null;
                    return;
                }

                // The whole parameter is kept for delete and move, but only its last identifier is
                // opened in the editor. A macro name stays selected yet is not opened.
                m_lastSelection = obj;
                var primaryName = pick!.PrimaryName;
                if (Identifier.IsMacro(primaryName))
                {
                    return;
                }

                SelectedProvider!.Initialize(m_provider!, primaryName);
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to execute select entity");
            }
            finally
            {
                // Runs even after an error, so the delete button always reflects the new
                // m_lastSelection.
                DeleteSelectEntitiesCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// For a list [a, b] this yields b. An empty list falls to the else branch, where the list
        /// is not an IEntityIdentifier, so the result is null and false.
        /// </summary>
        private static bool TryGetEntityIdentifier(object? commandParameter, out IEntityIdentifier? identifier)
        {
            if (commandParameter is IList pick && pick.Count > 0)
            {
                identifier = pick[pick.Count - 1] as IEntityIdentifier;
            }
            else
            {
                identifier = commandParameter as IEntityIdentifier;
            }
            return identifier is {  };
        }

        /// <summary>
        /// Create and delete are re-queried only when UpdateProperty reports a changed value.
        /// </summary>
        public bool IsCurrentProviderEditable
        {
            get => m_isCurrentProviderEditable;
            private set
            {
                if (UpdateProperty(ref m_isCurrentProviderEditable, value))
                {
                    CreateNewSeriesCommand.RaiseCanExecuteChanged();
                    DeleteSelectEntitiesCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public IEntityBrowseViewModel BrowseTree { get; }
        /// <summary>
        /// Reacts only to SelectedRootNode changes on the concrete EntityBrowseViewModel.
        /// Re-selecting the current provider skips setup, and if no editor resolves, the previous
        /// provider, editability and editor stay in place.
        /// </summary>
        private void HandleExcelSeriesBrowserPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EntityBrowseViewModel.SelectedRootNode))
            {
                if (BrowseTree is EntityBrowseViewModel bt && bt.SelectedRootNode != null)
                {
                    if (m_seriesProviders.TryGetSeriesProvider(bt.SelectedRootNode.Node.ProviderPrefix, out var seriesProvider) && seriesProvider != m_provider)
                    {
                        if (m_resolver.TryResolve<ISeriesProviderEditorViewModel>(seriesProvider.Descriptor.ProviderName, out var editor))
                        {
                            bool editable;
                            try
                            {
                                editable = IsProviderEditable(seriesProvider);
                            }
                            catch (Exception ex)
                            {
                                m_errorSink.ReportError(ex, "Failed to verify write access");
                                editable = false;
                            }
                            // The provider and editability are stored before the editor is
                            // initialized and published, so CanExecute checks triggered by the
                            // SelectedProvider change see the new provider.
                            m_provider = seriesProvider;
                            IsCurrentProviderEditable = editable;
                            editor.Initialize(seriesProvider);
                            SelectedProvider = editor;
                        }
                        else
                        {
                            m_errorSink.ReportError("Could not find editor for the provider '{0}'", seriesProvider.Descriptor.ProviderName);
                        }
                    }
                    CreateNewSeriesCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public IView<SeriesProviderViewModel> View { get; }

        public ISeriesProviderEditorViewModel? SelectedProvider
        {
            get => m_selectedProvider;
            private set => UpdateProperty(ref m_selectedProvider, value);
        }

        /// <summary>
        /// In the delete branch, two names with prefix P and one with prefix Q form two groups.
        /// Each group goes to the editor controller resolved for its provider, as EntityViewModels
        /// of kind "TimeSeries". A group whose prefix has no provider or controller is skipped
        /// without a report.
        /// </summary>
        private void HandleEditInHouseSeriesEvent(InHouseSeriesEventPayload payload)
        {
            if (payload.Delete)
            {
                var prefixGroups = payload.PrimaryNames.Where(Identifier.IsInHouse)
                    .GroupBy(p =>
                    {
                        Identifier.ParsePrefix(p, out var prefix, out _);
                        return prefix;
                    });

                foreach (var prefixGroup in prefixGroups)
                {
                    var prefix = prefixGroup.Key;
                    if (m_seriesProviders.TryGetSeriesProvider(prefix, out var seriesProvider) &&
                        m_resolver.TryResolve<ISeriesProviderEditorController>(seriesProvider.Descriptor.ProviderName, out var editorController))
                    {
                        editorController.Delete(seriesProvider, prefixGroup.Select(del => new EntityViewModel(new StringWithTranslation(del, null), del, "TimeSeries", m_dbLanguageAccessor)));
                    }
                }
            }
            else
            {
                // Only the first name is opened; later names in the payload are ignored.
                var seriesPrimaryName = payload.PrimaryNames.FirstOrDefault();
                if (string.IsNullOrEmpty(seriesPrimaryName) || !Identifier.IsInHouse(seriesPrimaryName))
                    return;

                Identifier.ParsePrefix(seriesPrimaryName, out var prefix, out _);
                if (!m_seriesProviders.TryGetSeriesProvider(prefix, out var seriesProvider))
                    return;

                if (m_resolver.TryResolve<ISeriesProviderEditorViewModel>(seriesProvider.Descriptor.ProviderName, out var editorViewModel))
                {
                    m_provider = seriesProvider;
                    IsCurrentProviderEditable = IsProviderEditable(seriesProvider);
                    SelectedProvider = editorViewModel;
                    editorViewModel.Initialize(seriesProvider, seriesPrimaryName);
                    // Selecting the root node raises the tree's PropertyChanged event. Because
                    // m_provider already holds this provider, the root-node handler skips its
                    // setup and only refreshes the create command.
                    TrySelectProviderTreeByPrefix(prefix);
                    return;
                }
                m_errorSink.ReportError("Could not find editor for the provider '{0}'", seriesProvider.Descriptor.ProviderName);
            }
        }

        /// <summary>
        /// Takes the first root item whose tree source prefix matches. When none matches, nothing
        /// changes, and any exception is reported as a warning rather than an error.
        /// </summary>
        private void TrySelectProviderTreeByPrefix(string prefix)
        {
            try
            {
                if (BrowseTree is EntityBrowseViewModel entityBrowseViewModel)
                {
                    NavigationTreeItemViewModel? navigationTreeItemViewModel = null!;
                    foreach (var treeItem in entityBrowseViewModel.Tree)
                    {
                        if (treeItem.TreeSource.ProviderPrefix == prefix)
                        {
                            navigationTreeItemViewModel = treeItem;
                            break;
                        }
                    }

                    if (navigationTreeItemViewModel != null)
                    {
                        entityBrowseViewModel.SelectedRootNode = navigationTreeItemViewModel;
                    }
                }
            }
            catch (Exception e)
            {
                m_errorSink.ReportWarning(e, "Unable to select tree for provider " + prefix);
            }
        }
    }
}
