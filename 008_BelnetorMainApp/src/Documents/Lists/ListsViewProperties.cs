/*
 * View model for the document's lists panel. It creates top-level and child lists, adds a list's
 * series to the manuscript, copies and pastes lists through the clipboard as serialized property
 * records, converts lists through an injected converter, and builds list and list-item variables.
 * The constructor wires the commands, starts the async Initialize (which clears IsBusy once
 * curated regions load) and subscribes to Lists so that each added list is initialized with this
 * instance. Most changes run inside a manuscript undo transaction that is committed only at the
 * end, so an early return or exception leaves it uncommitted when disposed. New lists get fresh
 * channel ids and names made unique against CurrentNames.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.Logging;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels;
using Belnetor.MainApp.Modules.MyListsActivity;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.StyleSheet;
// ReSharper disable once RedundantUsingDirective - Keep for .NET framework targets
using CommunityToolkit.Mvvm.Input;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using Prism.Commands;
using IResolver = ZallaRen.IResolver;
using AnalyticsManuscript = ZallaRen.AnalyticsProperties.Manuscript;
using VariableFactory = ZallaRen.AnalyticsProperties.VariableFactory;
using VariableType = ZallaRen.AnalyticsProperties.Analyses.VariableType;

namespace Belnetor.MainApp.Documents.Lists
{
    public partial class ListsViewProperties : ListsProperties
    {
        private readonly IClipboardAccessor m_clipboard;
        private readonly IConverter m_converter;
        private readonly IResolver m_resolver;
        private readonly IErrorSink m_errorSink;
        private readonly IMyListConverter m_listConverter;

        /// <summary>
        /// Backing field for SelectedItem, which the create commands set to the list they just
        /// built.
        /// </summary>
        private ListPropertiesBase m_selectedItem;

        public ListsViewProperties
        (
            IManuscriptViewModel manuscript,
            ListsViewPropertiesState state,
            IClipboardAccessor clipboard,
            IConverter converter,
            IResolver resolver,
            CuratedRegionsViewModel curatedRegionsHelper,
            IMyListConverter listConverter,
            IErrorSink errorSink
        )
        {
            Manuscript = manuscript;
            m_clipboard = clipboard;
            m_converter = converter;
            m_resolver = resolver;
            m_listConverter = listConverter;
            m_errorSink = errorSink;
            State = state;
            CuratedRegionsHelper = curatedRegionsHelper;

            CreateNewListCommand = new DelegateCommand<string>(ExecuteCreateNewList);
            CreateNewChildListCommand = new DelegateCommand<ListPropertiesBase>(ExecuteCreateChildList);

            AddListCommand = new DelegateCommand<ListPropertiesBase>(ExecuteAddList);

            // Copy is enabled for child lists and for top-level lists without a ListType, so
            // "Region" lists like those built in ExecuteCreateChildList cannot be copied.
            CopyCommand = new DelegateCommand<object>(ExecuteCopy, obj => obj is ChildListViewProperties || (obj is ListViewProperties listViewProperties && listViewProperties.ListType == null));
            PasteCommand = new DelegateCommand<object>(ExecutePaste, CanExecutePaste);
            PasteAsChildCommand = new DelegateCommand<object>(ExecutePasteAsChild, CanExecutePasteAsChild);
            ConvertListCommand = new DelegateCommand<ListPropertiesBase>(ExecuteConvertList, CanExecuteConvertList);

            // Initialize is async void and returns to the constructor at its first await, so
            // IsBusy stays true until curated regions finish loading.
            Initialize();
            // Only lists added after this subscription receive Initialize(this) through
            // HandleListsChanged.
            Lists.CollectionChanged += HandleListsChanged;
        }

        public ObservableCollection<ListsTreeViewModel> ListsTree { get; } = new ObservableCollection<ListsTreeViewModel>();

        public SeriesListViewProperties SeriesList { get; set; }

        public CuratedRegionsViewModel CuratedRegionsHelper { get; }

        public ListsViewPropertiesState State { get; }

        /// <summary>
        /// Starts true so the view shows as busy from construction until Initialize completes.
        /// </summary>
        private bool m_isBusy = true;

        public bool IsBusy
        {
            get => m_isBusy;
            set => UpdateProperty(ref m_isBusy, value);
        }

        public ICommand AddListCommand { get; }

        /// <summary>
        /// Ignores lists with a null or empty FullName. Otherwise it adds a single time-series
        /// identifier built from the full name, passing false as the second argument, as one
        /// undoable "Adding expressions" step.
        /// </summary>
        private void ExecuteAddList(ListPropertiesBase list)
        {
            if (list.FullName.IsNullOrEmpty())
                return;

            using var transaction = new ManuscriptViewModelUndoTransaction(Manuscript, "Adding expressions");
            Manuscript.AddExpressions(
                new IEntityIdentifier[] { EntityIdentifier.TimeSeries(list.FullName) }, false);
            transaction.Commit();
        }

        public ICommand CreateNewListCommand { get; }

        private void ExecuteCreateNewList(string keyType)
        {
            // The new list is selected right away, and its name is made unique against all current
            // names.
            SelectedItem = CreateNew(keyType);
        }

        public DelegateCommand<ListPropertiesBase> CreateNewChildListCommand { get; }

        /// <summary>
        /// With a ListViewProperties parent, a child is created under it directly. Any other
        /// argument, including null, opens a dialog to pick a source parent and key type. The child
        /// is then created under an existing list for that source, or under a new one.
        /// </summary>
        private void ExecuteCreateChildList(
            [CanBeNull] ListPropertiesBase parent)
        {
            ListViewProperties CreateOrReUseParent(SourceAwareMri i, string keyType)
            {
                // Reuses a list whose Source string matches the picked MRI case-insensitively and
                // whose SourceId is equal. Two null sources also compare equal here.
                if (Lists.OfType<ListViewProperties>().FirstOrDefault(l => l.Source?.ToString().ToUpperInvariant() == i.Mri?.ToString().ToUpperInvariant() && l.SourceId == i.SourceId) is { } existing)
                    return existing;

                var listViewProperties = m_resolver.Resolve<ListViewProperties>(Manuscript);
                listViewProperties.Id = AnalyticsManuscript.CreateChannelId();
                listViewProperties.Name = i.Mri.FileNameWithoutExtension;
                listViewProperties.KeyType = keyType;
                (listViewProperties.Source, listViewProperties.SourceId) = i;
                // Only an exact, case-sensitive ".mbsf" extension marks the parent as a "Region"
                // list. Every other source leaves ListType null.
                listViewProperties.ListType = listViewProperties.Source?.FileExtension == ".mbsf" ? "Region" : null;
                // Adding to Lists fires HandleListsChanged, so the parent is initialized before it
                // is returned.
                Lists.Add(listViewProperties);
                return listViewProperties;
            }

            if (parent is ListViewProperties listViewPropertiesParent)
            {
                SelectedItem = CreateNew(listViewPropertiesParent);
            }
            else
            {
                var viewModel = m_resolver.Resolve<CreateNewListDialogViewModel>();
                viewModel.InitializeAsParentPickerForDocumentList();
                if (m_resolver.Resolve<IModalDialogHost>().ShowDialog(viewModel) == true)
                {
                    // One transaction covers both the possibly new parent and the child, so a
                    // single undo removes both.
                    using var transaction = new ManuscriptViewModelUndoTransaction(Manuscript);

                    SelectedItem = CreateNew(CreateOrReUseParent(viewModel.PickedParent, viewModel.KeyType));
                    SelectedItem.RegionKey = viewModel.SelectedRegionKey;

                    transaction.Commit();
                }
            }
        }

        public ListPropertiesBase SelectedItem
        {
            get => m_selectedItem;
            set => UpdateProperty(ref m_selectedItem, value);
        }

        public IManuscriptViewModel Manuscript { get; }

        /// <summary>
        /// Every item added to Lists must be a ListViewProperties, because the foreach casts each
        /// one. Removals and resets are ignored.
        /// </summary>
        private void HandleListsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems is not null)
                foreach (ListViewProperties listViewProp in e.NewItems)
                    listViewProp.Initialize(this);
        }

        private async void Initialize()
        {
            // Checks thread access before awaiting. ConfigureAwait(true) then resumes on the
            // captured context, so IsBusy is set there.
            TaskUtilities.VerifyAccess();
            await CuratedRegionsHelper.Initialize().ConfigureAwait(true);
            IsBusy = false;
        }

        private ListViewProperties CreateNew(string keyType)
        {
            var listView = m_resolver.Resolve<ListViewProperties>(Manuscript);
            listView.Id = AnalyticsManuscript.CreateChannelId();
            listView.Name = ListUtilities.FindUniqueName(CurrentNames());
            listView.KeyType = keyType;
            Lists.Add(listView);

            return listView;
        }

        /// <summary>
        /// A child goes into the parent's ChildLists rather than into Lists, so HandleListsChanged
        /// does not run for it.
        /// </summary>
        private ChildListViewProperties CreateNew(ListViewProperties parent)
        {
            var childListViewProperties = m_resolver.Resolve<ChildListViewProperties>();
            childListViewProperties.Id = AnalyticsManuscript.CreateChannelId();
            childListViewProperties.Name = ListUtilities.FindUniqueName(CurrentNames());

            parent.ChildLists.Items.Add(childListViewProperties);
            return childListViewProperties;
        }

        private List<string> CurrentNames(ListViewProperties properties = null)
        {
            // The optional list is appended so that names of a list not yet in Lists are also
            // avoided. When no list is passed, the appended null is dropped by WhereNotNull.
            return ZallaRen.Analytics.Lists.ListUtilities.AllNames(Lists.Append(properties).WhereNotNull());
        }

        #region Clipboard

        public ICommand CopyCommand { get; }

        /// <summary>
        /// Always puts a one-element list on the clipboard. A child list is serialized together
        /// with its parent so it carries the parent's key type and channel keys.
        /// </summary>
        private void ExecuteCopy(object obj)
        {
            if (obj is ChildListViewProperties childList)
            {
                m_clipboard.SetClipboardDataObject(new List<SerializableList> { new SerializableList(childList, childList.Parent, m_converter) });
            }
            else if (obj is ListViewProperties list)
            {
                m_clipboard.SetClipboardDataObject(new List<SerializableList> { new SerializableList(list, m_converter) });
            }
        }

        /// <summary>
        /// Serializable so it can travel on the clipboard. It holds the list as an unformatted XML
        /// string of analysis properties, plus KeyType in plain form so paste checks can read it
        /// without parsing the XML.
        /// </summary>
        [Serializable]
        public sealed class SerializableList
        {
            /// <summary>
            /// Flattens the child into a standalone ListProperties that uses the parent's KeyType
            /// and channels.
            /// </summary>
            public SerializableList([NotNull] ChildListProperties childList, [NotNull] ListProperties parent, IConverter converter) :
                this(CreateFromChild(childList, parent.KeyType!, parent), parent.KeyType!, converter)
            {
            }

            /// <summary>
            /// For a top-level list, the key type comes from its AttributeKey.
            /// </summary>
            public SerializableList(IListProperties list, IConverter converter) : this(list, list.AttributeKey!, converter)
            {
            }

            public SerializableList(IListProperties list, string keyType, IConverter converter)
            {
                var analysisProperties = new AnalysisProperties(Guid.Empty);
                analysisProperties.StoreNestedRecord(list, converter);
                // The key type is stored inside the serialized record as well as in the KeyType
                // property.
                analysisProperties.StoreProperty(nameof(KeyType), keyType);
                KeyType = keyType;
                m_data = AnalysisProperties.SerializeAnalysisProperties(analysisProperties.ManuscriptPropertyStore, converter).ToString(SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);
            }

            private static ListProperties CreateFromChild([NotNull] ChildListProperties childList, string keyType, ListProperties parent)
            {
                var returnList = new ListProperties { KeyType = keyType };
                returnList.Name = childList.Name;
                returnList.Description = childList.Description;
                returnList.RegionKey = childList.RegionKey;

                // Zip pairs channels by position and stops at the shorter sequence. With 3 parent
                // channels and 2 child channels, only 2 channels are produced.
                foreach ((ListChannelProperties parentChannel, ChildListChannelProperties childChannel) in parent.Channels.Zip(childList.Channels, ValueTuple.Create))
                {
                    // Channel id, index, key and key description come from the parent; only the
                    // expression comes from the child.
                    returnList.Channels.Add(new ListChannelProperties { AnalysisChannelId = parentChannel.AnalysisChannelId, Index = parentChannel.Index, Expression = childChannel.Expression, Key = parentChannel.Key, KeyDescription = parentChannel.KeyDescription });
                }

                return returnList;
            }

            /// <summary>
            /// Parses the stored XML each time it is called and then loads it as a ListProperties
            /// record.
            /// </summary>
            public ListProperties Load(IConverter converter)
            {
                return Load().LoadRecord<ListProperties>(converter);
            }

            public AnalysisProperties Load()
            {
                return AnalysisProperties.DeserializeAnalysisProperties(XDocument.Parse(m_data).Root!).AsAnalysisProperties();
            }

            public string KeyType { get; set; }

            private readonly string m_data;
        }

        public ICommand PasteCommand { get; }

        public ICommand PasteAsChildCommand { get; }

        public ICommand ConvertListCommand { get; }

        private bool CanExecutePasteAsChild(object obj)
        {
            // Pasting as a child needs a ListViewProperties target. At least one clipboard list
            // must share its KeyType, or carry KeyType "Region" when the target has any ListType.
            if (m_clipboard.GetClipboardDataObject()?.GetData<List<SerializableList>>() is { } dataList && obj is ListViewProperties target)
            {
                return dataList.Any(x => x.KeyType == target.KeyType || (target.ListType != null && x.KeyType == "Region"));
            }

            return false;
        }

        private void ExecutePasteAsChild(object obj)
        {
            // ignoreErrors is false here, unlike in CanExecute, so clipboard failures surface
            // when the user actually pastes.
            if (m_clipboard.GetClipboardDataObject(ignoreErrors: false)?.GetData<List<SerializableList>>() is not { } dataList || obj is not ListViewProperties target)
                return;

            // Every clipboard list becomes a child of the target, including lists whose key type
            // did not satisfy CanExecutePasteAsChild.
            foreach (var serializableList in dataList)
            {
                var list = serializableList.Load(m_converter);

                var childList = m_resolver.Resolve<ChildListViewProperties>();

                childList.Id = AnalyticsManuscript.CreateChannelId();
                // The pasted name is preferred as the base and made unique against all current
                // names.
                childList.Name = ListUtilities.FindUniqueName(CurrentNames(), list.Name);
                childList.Description = list.Description;
                childList.RegionKey = list.RegionKey;
                // Channels are paired by position with the target's channels. Each child channel
                // reuses the target channel's AnalysisChannelId, and extra channels on either side
                // are dropped.
                foreach ((ListChannelProperties targetChannel, ListChannelProperties seriesListChannel) in target.Channels.Zip(list.Channels, ValueTuple.Create))
                {
                    childList.Channels.Add(new ChildListChannelViewProperties { AnalysisChannelId = targetChannel.AnalysisChannelId, Expression = seriesListChannel.Expression });
                }

                target.ChildLists.Items.Add(childList);
            }
        }

        private bool CanExecutePaste(object obj)
        {
            // Handled is set even when paste turns out to be unavailable, so the routed paste goes
            // no further.
            if (obj is RoutedEventArgs routedEventArgs)
            {
                // Handle it here since we just want to suppress paste if it's invalid
                routedEventArgs.Handled = true;
            }

            var dataObject = m_clipboard.GetClipboardDataObject();
            // Only checks that the format is present; the data is not read or parsed here.
            return dataObject?.GetDataPresent(typeof(List<SerializableList>)) == true;
        }

        private void ExecutePaste(object obj)
        {
            if (obj is RoutedEventArgs routedEventArgs)
            {
                // Handle it here since we just want to suppress paste if it's invalid
                routedEventArgs.Handled = true;
            }

            // Unlike the CanExecute check, clipboard errors are not ignored here, so they surface
            // when the user actually pastes.
            var dataObject = m_clipboard.GetClipboardDataObject(ignoreErrors: false);
            if (dataObject?.GetData<List<SerializableList>>() is not { } dataList)
                return;

            // An empty clipboard list ends the command before an undo transaction is opened.
            if (dataList.Count == 0)
                return;

            // A single transaction covers every pasted list, so one undo removes the whole paste.
            using var seriesListsTransaction = Manuscript.BeginUndoTransaction();
            foreach (var serializableList in dataList)
            {
                var list = serializableList.Load(m_converter);
                var listView = m_resolver.Resolve<ListViewProperties>(Manuscript);

                listView.Id = AnalyticsManuscript.CreateChannelId();

                listView.Name = ListUtilities.FindUniqueName(CurrentNames(), list.Name);
                listView.Description = list.Description;
                listView.KeyType = list.KeyType!;
                listView.RegionKey = list.RegionKey;
                foreach (ListChannelProperties channel in list.Channels)
                {
                    // Each channel gets a fresh AnalysisChannelId, so the pasted list shares no
                    // channel ids with the copied one. Key, description, expression and index are
                    // kept.
                    listView.Channels.Add(new ListChannelViewProperties(listView)
                    {
                        AnalysisChannelId = AnalyticsManuscript.CreateChannelId(),
                        Key = channel.Key,
                        KeyDescription = channel.KeyDescription,
                        Expression = channel.Expression,
                        Index = channel.Index
                    });
                }

                foreach (var childList in list.ChildLists.Items)
                {
                    var childListViewProperties = m_resolver.Resolve<ChildListViewProperties>();
                    childListViewProperties.Id = AnalyticsManuscript.CreateChannelId();
                    // Passing listView includes the list being built, which is not yet in Lists,
                    // in the name check.
                    childListViewProperties.Name = ListUtilities.FindUniqueName(CurrentNames(listView), childList.Name);
                    childListViewProperties.Description = childList.Description;
                    // Child channels are paired by position with the new parent channels, so they
                    // point at the fresh channel ids.
                    foreach ((ListChannelProperties parentChannel, ChildListChannelProperties childChannel) in listView.Channels.Zip(childList.Channels, ValueTuple.Create))
                    {
                        childListViewProperties.Channels.Add(new ChildListChannelViewProperties { AnalysisChannelId = parentChannel.AnalysisChannelId, Expression = childChannel.Expression });
                    }

                    listView.ChildLists.Items.Add(childListViewProperties);
                }

                // Added last, so HandleListsChanged initializes a list whose channels and children
                // are already filled in.
                Lists.Add(listView);
            }

            seriesListsTransaction.Commit();
        }

        #endregion Clipboard

        #region Convert

        private bool CanExecuteConvertList(ListPropertiesBase propertiesBase)
        {
            // Convertible items are a child list whose parent has a Source, or a top-level list
            // with no Source.
            return (propertiesBase is ChildListProperties { Parent.Source: { } } ||
                   propertiesBase is ListProperties { Source: null });
        }

        /// <summary>
        /// Async void. Every exception after the null check is caught and sent to the error sink,
        /// and the transaction then stays uncommitted.
        /// </summary>
        private async void ExecuteConvertList(ListPropertiesBase propertiesBase)
        {
            TaskUtilities.VerifyAccess();
            if (propertiesBase is not { } list)
                return;

            try
            {
                // A null result from the converter ends the command without changing anything.
                var finalList = await m_listConverter.Convert(list).ConfigureAwait(true);
                if (finalList is null)
                    return;

                using var seriesListTransaction = new ManuscriptViewModelUndoTransaction(Manuscript);
                // Collects FullName of every top-level and child list marked InUse. If any key of
                // the converted result is among them, the matched series are stored in the
                // document before the original list is removed.
                var inUseLists = Lists.SelectMany(l => l.ChildLists.Items.Cast<ListPropertiesBase>().Append(l)).Where(l => l.InUse).Select(l => l.FullName).ToHashSet();
                if (finalList.Keys.Any(inUseLists.Contains))
                {
                    await Manuscript.StoreMatchedSeriesInDocument(new SeriesListReplacementDefinition(finalList)).ConfigureAwait(true);
                }

                // At the end remove the current list
                if (list is ChildListProperties childList)
                    childList.Parent.ChildLists.Items.Remove(childList);
                else if (list is ListProperties listProperties)
                    Lists.Remove(listProperties);

                seriesListTransaction.Commit();
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e);
            }
        }

        #endregion Convert

        #region Variables

        /// <summary>
        /// The RelayCommand attribute makes the toolkit generate CreateListVariableCommand, gated
        /// by CanCreateListVariable.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanCreateListVariable))]
        private void CreateListVariable(ListPropertiesBase list)
        {
            // The casts assume that VariableFactory returns a ListVariable with a ListRestriction
            // for VariableType.List.
            var listVariable = (ListVariable)VariableFactory.FromType(VariableType.List);
            ((ListRestriction)listVariable.Restriction).Lists.Items.Add(new()
            {
                AnalysisChannelId = AnalyticsManuscript.CreateChannelId(),
                Identifier = $"list:doc:{list.Name}",
                Description = list.Description ?? list.DefaultDescription ?? list.Name,
            });
            // Value holds the same "list:doc:" identifier as the single restriction entry, so the
            // new variable starts on this list.
            listVariable.Value = $"list:doc:{list.Name}";
            listVariable.Name = list.Name;

            // The transaction is opened before the dialog. If the dialog is cancelled, the method
            // returns without committing.
            using var undoTransaction = Manuscript.BeginUndoTransaction("Create new variable");
            var modalDialogHost = m_resolver.Resolve<IModalDialogHost>();
            // SeriesList must be set before this runs. Its existing variable names are passed to
            // the dialog view model together with the new variable.
            var viewModel = m_resolver.Resolve<IResolver>().Resolve<CreateVariableDialogViewModel>(listVariable, SeriesList.Variables.Items.Select(v => v.Name).ToArray(), VariableDialogMode.Create, false,
                this);
            var result = modalDialogHost.ShowDialog<CreateVariableDialog, CreateVariableDialogState>(viewModel);
            if (result != true)
                return;

            SeriesList.CreateNewVariable(listVariable);
            undoTransaction.Commit();
        }

        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        private static bool CanCreateListVariable(ListPropertiesBase list)
        {
            var lvm = list as ListViewProperties;
            return lvm != null && lvm.Source == null;
        }

        [RelayCommand(CanExecute = nameof(CanCreateListItemVariable))]
        private void CreateListItemVariable(ListPropertiesBase list)
        {
            // The cast relies on CanCreateListItemVariable having allowed only ListViewProperties.
            var arg = (ListViewProperties)list;

            var listVariable = (ListItemVariable)VariableFactory.FromType(VariableType.ListItem);
            listVariable.ListIdentifier = arg.FullName;
            listVariable.Name = arg.Name;
            // One key item is created per channel, in channel order, using the channel's actual
            // key description.
            listVariable.ListKeyItems.AddRange(
                arg.Channels
                    .Select(c => new ListKeyItem { Key = c.Key, Description = c.ActualKeyDescription })
            );
            // The variable starts on the first key, or on null when the list has no channels.
            listVariable.Value = listVariable.ListKeyItems.FirstOrDefault()?.Key;
            // Each child list is referenced by its Id as ChannelId, its FullName and its Name.
            listVariable.ChildLists.Items.AddRange(
                arg.ChildLists.Items.Select(c => new ChildListItemVariable { ChannelId = c.Id, ListIdentifier = c.FullName, VariableName = c.Name, })
            );

            using var undoTransaction = Manuscript.BeginUndoTransaction("Create new variable");
            var modalDialogHost = m_resolver.Resolve<IModalDialogHost>();
            var viewModel = m_resolver.Resolve<IResolver>()
                .Resolve<CreateVariableDialogViewModel>(listVariable, SeriesList.Variables.Items.Select(v => v.Name).ToArray(),
                VariableDialogMode.Create, false, this);
            var result = modalDialogHost.ShowDialog<CreateVariableDialog, CreateVariableDialogState>(viewModel);
            if (result != true)
                return;

            SeriesList.CreateNewVariable(listVariable);
            undoTransaction.Commit();
        }

        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        private static bool CanCreateListItemVariable(ListPropertiesBase list)
        {
            // Allowed only for a ListViewProperties whose IsChildList is false.
            return list is ListViewProperties lvm && lvm.IsChildList == false;
        }

        #endregion Variables
    }
}
