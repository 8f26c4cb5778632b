using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Prism.Commands;
using Telerik.Windows.Controls;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Documents.Lists
{
    /// <summary>
    /// Backend data for List documents.
    /// </summary>
    public partial class ListViewProperties : ListProperties, IDataErrorInfo, IListChannelsOwner, IUndoTransactionSource
    {
        private readonly IErrorSink m_errorSink;
        private readonly IActivityManager m_activityManager;
        private readonly ListKeyFromExpression m_listKeyFromExpression;
        private readonly ListRecentExpressionTracker m_listRecentExpression;
        private readonly Func<ChangeDocumentRegionController> m_changeRegionController;
        private readonly IManuscriptViewModel m_manuscriptViewModel;
        private IActivity m_listActivity;
        private ListChannelViewProperties m_selectedChannel;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="clipboard"></param>
        /// <param name="errorSink"></param>
        /// <param name="activityManager"></param>
        /// <param name="regionKeySource"></param>
        /// <param name="listKeyFromExpression"></param>
        /// <param name="listRecentExpression"></param>
        /// <param name="changeRegionController"></param>
        /// <param name="manuscriptViewModel"></param>
        public ListViewProperties(IClipboardAccessor clipboard, IErrorSink errorSink, IActivityManager activityManager, RegionKeySourceViewModel regionKeySource, ListKeyFromExpression listKeyFromExpression, ListRecentExpressionTracker listRecentExpression, Func<ChangeDocumentRegionController> changeRegionController, IManuscriptViewModel manuscriptViewModel)
        {
            ClipboardAccessor = clipboard;
            m_errorSink = errorSink;
            m_activityManager = activityManager;
            RegionKeySource = regionKeySource;
            m_listKeyFromExpression = listKeyFromExpression;
            ChannelsView = new BelnetorCollectionViewMap<ListChannelProperties, ListChannelViewProperties>(Channels, CreateChannelItem);
            CustomCopyCommand = new DelegateCommand<CustomCopyEventArgs>(ExecuteCustomCopy);
            CustomPasteCommand = new DelegateCommand<CustomCopyEventArgs>(ExecuteCustomPaste);
            CustomDeleteCommand = new DelegateCommand<CustomCopyEventArgs>(ExecuteCustomDelete);
            OpenSharedListCommand = new Prism.Commands.DelegateCommand(ExecuteOpenSharedList);

            DragSource = new DragAndDropHandler(this);
            DropTarget = new DragAndDropHandler(this);

            Observe(nameof(Description), () => OnPropertyChanged(nameof(VisibleDescription)));
            Observe(nameof(DefaultDescription), () => OnPropertyChanged(nameof(VisibleDescription)));
            Observe(nameof(Error), () => OnPropertyChanged(nameof(HasError)));
            Observe(nameof(KeyType), () => OnPropertyChanged(nameof(ShowKeyColumn)));
            Observe(nameof(NameError), () => OnPropertyChanged(nameof(Name)));
            Observe(nameof(Name), () => OnPropertyChanged(nameof(FullName)));

            Channels.CollectionChanged += HandleChannelsChanged;
            m_listRecentExpression = listRecentExpression;
            m_changeRegionController = changeRegionController;
            m_manuscriptViewModel = manuscriptViewModel;
        }

        private ListChannelViewProperties CreateChannelItem()
        {
            return new ListChannelViewProperties(this);
        }

        [RelayCommand]
        public void ChangeRegion(IEnumerable cells)
        {
            // Only cells whose row is a parent or child list channel with a non-null primary name
            // are passed on; any other cell is dropped.
            List<ChannelEntity> Collect(IEnumerable x) => x
                .OfType<GridViewCellInfo>()
                .Select(c =>
                {
                    switch (c.Item)
                    {
                        case ListChannelViewProperties { PrimaryName: {} primaryName } channel:
                            return new ChannelEntity(channel.AnalysisChannelId, primaryName);

                        case ChildListChannelViewProperties { PrimaryName: {} subPrimaryName } child:
                            return new ChannelEntity(child.AnalysisChannelId, subPrimaryName);

                        default:
                            return null;
                    }
                })
                .WhereNotNull()
                .ToList();

            // A new controller is taken from the factory on every call, so no dialog state carries
            // over between region changes.
            var dialog = m_changeRegionController();
            dialog.Show(m_manuscriptViewModel, Collect(cells), false);
        }

        public RegionKeySourceViewModel RegionKeySource { get; }

        private void ExecuteOpenSharedList()
        {
            // The activity lookup is cached after the first success; a failed lookup leaves the
            // field null so the next call tries again.
            if (m_listActivity == null)
                m_listActivity = m_activityManager.Activities.FirstOrDefault(a => a.Name == "MyLists");
            if (m_listActivity == null)
            {
                m_errorSink.ReportUserError("Could not find My list activity when trying to open shared list.");
                return;
            }

            if (Source == null)
            {
                m_errorSink.ReportError("Source not set for shared list.");
                return;
            }

            // The shared source is opened first, then the activity is activated so it shows with
            // the list already loaded.
            m_listActivity.OpenFileLinks(new[] { Source }, CancellationToken.None);
            m_activityManager.Activate(m_listActivity);
        }

        private void HandleChannelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals and resets carry no new items, so there is nothing to initialize.
            if (e.NewItems == null)
                return;

            // Every added item must be a ListChannelViewProperties; any other type in Channels
            // makes this cast throw.
            foreach (ListChannelViewProperties channel in e.NewItems)
                channel.Initialize(this);
        }

        public void CheckRecents()
        {
            m_listRecentExpression.Update(Channels);
        }

        public ICommand CustomCopyCommand { get; }
        public ICommand CustomPasteCommand { get; }
        public ICommand CustomDeleteCommand { get; }
        public ICommand OpenSharedListCommand { get; }

        private void ExecuteCustomCopy(CustomCopyEventArgs args)
        {
            ExpressionCopyHelper.SetExpressions<IListChannelProperties>(args, m_errorSink, r => r.ActualKeyDescription, r => r.ActualExpression);
        }

        private void ExecuteCustomPaste(CustomCopyEventArgs args)
        {
            // Cancelling stops the grid's built-in paste, so only the expressions applied below
            // reach the rows.
            args.Cancel = true;

            var data = ExpressionCopyHelper.GetExpressions(ClipboardAccessor, false, ExpressionCopyHelper.IsOnlyDescriptionColumnSelected(args, nameof(ListChannelProperties.Description)));

            // With no list row in the selection, all pasted lines are appended as new channels.
            var p = args.Selection.Select(item=> item.Item).OfType<IListChannelProperties>().FirstOrDefault();

            if (p == null)
            {
                AddExpressions(data);
                return;
            }

            using (var transaction = BeginUndoTransaction())
            {
                if (p is ChildListChannelViewProperties child)
                {
                    // On a child row, pasted lines overwrite expressions from that child downward;
                    // lines beyond the last sibling are dropped, not added.
                    child.Owner.Channels.SkipWhile(c => c != child).ZipAction(data, (channel, pair) => channel.Expression = pair.Expression);
                }
                else if (p is ListChannelViewProperties chart)
                {
                    // Counts how many pasted lines landed on existing rows, so only the remainder
                    // becomes new channels. For example, 5 lines pasted on the second of 3 rows
                    // fill 2 rows and add 3.
                    int i = 0;
                    chart.Owner.Channels.SkipWhile(c => c != chart).ZipAction(data, (channel, pair) =>
                    {
                        // A line with no expression keeps the row's current expression and only
                        // updates its description.
                        if (pair.Expression != null)
                            channel.Expression = pair.Expression;
                        channel.KeyDescription = pair.Description;
                        i++;
                    });
                    AddExpressions(data.Skip(i));
                }

                transaction.Commit();
            }
        }

        private void ExecuteCustomDelete(CustomCopyEventArgs args)
        {
            using (var transaction = BeginUndoTransaction())
            {
                // The selection is copied with ToList before removal so that changing the
                // collection does not disturb the enumeration. The new placeholder row is never
                // removed.
                foreach (ListChannelViewProperties channel in args.Selection.Select(item => item.Item).OfType<ListChannelViewProperties>().Where(c => !c.IsNewItem).ToList())
                    ChannelsView.Remove(channel);

                // Deletion leaves gaps in Index, so indices are renumbered 0..n-1 in their current
                // Index order.
                UpdateChannelIndices();

                transaction.Commit();
            }
        }

        private void UpdateChannelIndices()
        {
            int index = 0;
            // Sorted by the existing Index, not by position in the collection, so relative order
            // survives the gaps.
            foreach (ListChannelProperties channel in Channels.OrderBy(c => c.Index))
                channel.Index = index++;
        }

        /// <summary>
        /// This version doesn't add the documents instance to the manuscript to save it
        /// </summary>
        /// <param name="controller">The owner of this list extended property</param>
        public void Initialize(ListsViewProperties controller)
        {
            Controller = controller;
        }

        /// <summary>
        /// Channels present in the list.
        /// </summary>
        public BelnetorCollectionViewMap<ListChannelProperties, ListChannelViewProperties> ChannelsView { get; }

        /// <summary>
        /// Selected channel.
        /// </summary>
        public ListChannelViewProperties SelectedChannel
        {
            get { return m_selectedChannel; }
            set { UpdateProperty(ref m_selectedChannel, value); }
        }

        /// <summary>
        /// Controller that instantiated this list.
        /// </summary>
        /// <remarks>
        /// Note that while the list is active (and being clone to other instances at the same time) this property may be null.
        /// </remarks>
        public ListsViewProperties Controller { get; private set; }

        /// <inheritdoc cref="IDataErrorInfo.Error"/>
        public string Error { get { return string.Empty; } }

        /// <summary>
        /// Add expressions to list.
        /// </summary>
        /// <param name="data">Text data containing expressions (one per line).</param>
        public void AddExpressions(IEnumerable<ExpressionDescription> data)
        {
            ListChannelViewProperties CreateChannel(string expression, string description)
            {
                // Channels are only created on the UI thread because Channels raises change
                // notifications.
                TaskUtilities.VerifyAccess();

                // This will get the key of this referenced expression, while an exact pull of the key from the series in the list can be done on refresh.
                string key = GetKeyFromEntity(expression);

                // Index is taken from Count before the add, so each appended channel gets the next
                // index in turn.
                return new ListChannelViewProperties
                {
                    Expression = expression,
                    KeyDescription = description,
                    Index = Channels.Count,
                    Key = key
                };
            }

            // Note that we need this entire method to mutate on the main thread so the change notifications operate correctly.
            TaskUtilities.VerifyAccess();

            // Don't need a safeguard to disable then Channels change handler because this is UI only.

            using (var transaction = new ManuscriptViewModelUndoTransaction(Controller.Manuscript, "Pasted series into list."))
            {
                foreach (var pair in data)
                    Channels.Add(CreateChannel(pair.Expression, pair.Description));
                transaction.Commit();
            }
        }

        /// <summary>
        /// Show key column
        /// </summary>
        public bool ShowKeyColumn { get { return KeyType != null; } }

        /// <summary>
        /// True if this list was opened from a shared location (MyList).
        /// </summary>
        public bool IsSharedList { get { return Source != null; } }

        /// <summary>
        /// Actual displayed description.
        /// </summary>
        /// <remarks>
        /// If the description was not set will display the default description, otherwise display description.
        /// </remarks>
        public string VisibleDescription
        {
            get => Description ?? DefaultDescription;
            // Typing the default stores null, so the default keeps being shown; clearing the text
            // stores an empty description.
            set => Description = value == DefaultDescription ? null : value.IsNullOrEmpty() ? string.Empty : value;
        }

        /// <summary>
        /// Get the key string that should be associated with the given expression.  
        /// </summary>
        /// <param name="expression">Expression to get the key for.</param>
        /// <returns>Key, or null if the key type is undefined.</returns>
        public string GetKeyFromEntity(string expression)
        {
            return m_listKeyFromExpression.Get(KeyType, expression);
        }

        /// <summary>
        /// Start an undo transaction.  Must call commit on the transaction when done, otherwise it will be rolled back.
        /// </summary>
        /// <returns>Transaction.</returns>
        public IUndoTransaction BeginUndoTransaction(string description = null)
        {
            // Throws if Controller is not yet set. This happens while the list is being cloned,
            // before Initialize is called.
            return Controller.Manuscript.BeginUndoTransaction(description);
        }

        /// <summary>
        /// Drag source.
        /// </summary>
        public IDropSource DragSource { get; }

        /// <summary>
        /// Drop target.
        /// </summary>
        public IDropTarget DropTarget { get; }

        /// <summary>
        /// Clipboard abstraction that allows copy and paste of expressions and data blocks.
        /// </summary>
        public IClipboardAccessor ClipboardAccessor { get; }

        /// <summary>
        /// True if this view is being updated because a new calculation result has been made active.
        /// In which case we don't want travel to occur because that would spoil the M3E.
        /// </summary>
        public bool IsUpdatingFromCalculationResult { get { return false; } }

        /// <summary>
        /// Validate the given property.
        /// </summary>
        /// <param name="columnName">Name of property to validate.</param>
        /// <returns>Validation error, or null/empty if no error.</returns>
        public string this[string columnName] { get { return columnName == "Name" ? NameError ?? string.Empty : string.Empty; } }

        /// <summary>
        /// Explicit implementation exposes the base Channels collection through the owner
        /// interface.
        /// </summary>
        ZallaRen.Common.Collections.MultipleChangeObservableCollection<ListChannelProperties> IListChannelsOwner.Channels => Channels;

        private sealed class DragAndDropHandler : IDropSource, IDropTarget
        {
            private readonly ListViewProperties m_list;

            public DragAndDropHandler(ListViewProperties list)
            {
                m_list = list;
            }

            public IDataObject CreateDataObject(object draggedItem)
            {
                // The new placeholder row cannot be dragged; returning null refuses the drag.
                if (draggedItem is ListChannelViewProperties {IsNewItem: false} channel)
                    return new DataObject(typeof(ListChannelViewProperties), channel);

                return null;
            }

            public void DoDrop(IDataObject data, DropTargetData dropData)
            {
                if (!data.GetDataPresent(typeof(ListChannelViewProperties))) return;
                if (dropData.TargetItem is not ListChannelViewProperties target) return;
                if (data.GetData(typeof(ListChannelViewProperties)) is not ListChannelViewProperties source) return;
                if (target == source) return;

                // oldIndex is the insertion point at the target and newIndex is the dragged row's
                // current position; the names are used in reverse of their meaning.
                int oldIndex = m_list.Channels.IndexOf(target);
                int newIndex = m_list.Channels.IndexOf(source);

                // Dropping after the target moves the insertion point one slot further down.
                if (dropData.InsertLocation == DropInsertLocation.After)
                    oldIndex++;

                using (var transaction = m_list.BeginUndoTransaction("List order update"))
                {
                    // The move happens inside the transaction, so an undo restores both the order
                    // and the renumbered indices.
                    m_list.Channels.NaturalMove(newIndex, oldIndex);
                    UpdateChannelIndices();

                    transaction.Commit();
                }
            }

            public bool IsValid(IDataObject data, DropTargetData dropData)
            {
                // Rows can be dropped on existing rows only, never on the new placeholder row.
                return data.GetDataPresent(typeof(ListChannelViewProperties)) && dropData.TargetItem is ListChannelViewProperties {IsNewItem: false};
            }

            /// <summary>
            /// Unlike the outer renumbering, this one follows collection order, which after a move
            /// is the new visual order.
            /// </summary>
            private void UpdateChannelIndices()
            {
                for (int i = 0; i < m_list.Channels.Count; i++)
                    m_list.Channels[i].Index = i;
            }
        }
    }
}
