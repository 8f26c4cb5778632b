/*
 * Keeps the table part of a two-dimensional scalar view in step with the document: each row is a
 * label, and each column is a channel that takes its values from a list, from one constant source,
 * or from per-row overrides. Channel drops reach the nested ChannelsDropTarget, which calls
 * AddList or AddCustomList, fills cells or inserts labels; row drags come from ChannelsDragSource
 * and are reordered there too. UpdateChannels rebuilds Rows from Labels by key and sorts them by
 * Label.Index, and the other edits renumber that index so it matches row position. Most edits run
 * inside an undo transaction that is committed only at the end.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Telerik.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using ZallaRen.Analytics.Analyses.Scalar2;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls.GridView;
using MissingInputMode = ZallaRen.AnalyticsProperties.Analyses.MissingInputMode;
using Scalar2OutputType = ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType;

namespace Belnetor.MainApp.Documents.Scalar2
{
    public class Scalar2TableViewProperties : Scalar2TableProperties
    {
        /// <summary>
        /// Backs HasLists, which UpdateChannels sets to true when any channel is bound to a list.
        /// </summary>
        private bool m_hasLists;
        private IList<GridViewCellInfo> m_selectedCells;

        /// <summary>
        /// Options in a fixed order; MissingInputModeOptions drops the last one (Exclude) unless
        /// the output type is per calculation.
        /// </summary>
        private readonly ValueDescription<MissingInputMode>[] m_missingInputModeOptions = new [] {
            ValueDescription.Create(MissingInputMode.Error, "Error", "Missing series are treated as an errors."),
            ValueDescription.Create(MissingInputMode.Missing, "Missing", "Missing series are represented as missing values in the output."),
            ValueDescription.Create(MissingInputMode.Exclude, "Exclude", "Rows with missing series are excluded from the output.")
            };

        /// <summary>
        /// ViewProperties is assigned first because the OutputType subscription and the
        /// FillDownHandler both read it. The subscription uses the WPF weak-event manager, so this
        /// object does not keep the view properties' event alive.
        /// </summary>
        public Scalar2TableViewProperties(Scalar2ViewProperties viewProperties, ITitleGeneratorBase titleGeneratorBase)
        {
            ViewProperties = viewProperties;
            TitleGeneratorBase = titleGeneratorBase;
            RemoveScalarColumnCommand
                = new DelegateCommand<Scalar2TableColumnSpecification>(HandleRemoveScalarColumn);

            DeleteRowCommand = new DelegateCommand<IList<GridViewCellInfo>>(ExecuteDeleteRow, CanExecuteDeleteRow);
            ChannelDropTarget = new ChannelsDropTarget(this);
            FillDownCommand = new DelegateCommand<Scalar2TableColumnSpecification>(ExecuteFillDown);
            ColumnFactory = new Scalar2TableColumnFactory(this);
            PropertyChangedEventManager.AddHandler(ViewProperties, OnViewPropertiesChanged, nameof(ViewProperties.OutputType));
            FillDownHandler = new FillDownHandler<Scalar2TableRowViewModel>(ViewProperties.Document);
        }

        /// <summary>
        /// Gathers every source id the channels refer to: the list id, or the constant id when
        /// there is no list id, plus every override id. The HashSet merges sources that are used
        /// more than once.
        /// </summary>
        public HashSet<string> GetUsedIds()
        {
            var ids = new HashSet<string>();
            foreach (var channel in Channels.Items)
            {
                var channelId = channel.ListChannelId ?? channel.ConstantChannelId;
                if (channelId != null)
                {
                    ids.Add(channelId);
                }

                ids.AddRange(channel.Overrides.Items.Select(x => x.OverrideId));
            }

            return ids;
        }

        public bool HasLists
        {
            get => m_hasLists;
            set => UpdateProperty(ref m_hasLists, value);
        }

        /// <summary>
        /// Row deletion needs a custom column, meaning one with neither a list nor a constant
        /// source. It is also refused for rows whose label is bound to a list key, because those
        /// rows follow the list. A null or empty selection gives false.
        /// </summary>
        private bool CanExecuteDeleteRow(IList<GridViewCellInfo> selection)
        {
            if (selection?.FirstOrDefault()?.Item is Scalar2TableRowViewModel row)
            {
                return Channels.Items.Any(c => c.ListChannelId == null && c.ConstantChannelId == null)
                       && row.Label.ListChannelKey == null;
            }
            
            return false;
        }

        /// <summary>
        /// Acts on the first selected cell's row only.
        /// </summary>
        private void ExecuteDeleteRow(IList<GridViewCellInfo> selection)
        {
            if (selection.FirstOrDefault()?.Item is Scalar2TableRowViewModel row)
            {
                using var t = new ManuscriptViewModelUndoTransaction(ViewProperties.Document);
                // Iterates over a snapshot because custom channels are removed inside the loop.
                foreach (var channel in Channels.Items.ToList())
                {
                    channel.Overrides.Items.Remove(o => o.Key == row.Key);
                    // A custom channel holds values only through its overrides, so once its last
                    // override is gone it is removed.
                    if (channel.ListChannelId == null && channel.ConstantChannelId == null
                                                      && !channel.Overrides.Items.Any())
                    {
                        Channels.Items.Remove(channel);
                    }
                }

                Labels.Items.Remove(row.Label);
                Rows.Remove(row);
                // Renumbers so each Label.Index equals its row position again. For example,
                // deleting the middle row of indices 0, 1, 2 leaves 0, 1. Fill down and drops rely
                // on this.
                foreach (var (r, i) in Rows.Select((r, i) => (r, i)))
                {
                    r.Label.Index = i;
                }

                t.Commit();
            }
        }

        public IViewPropertiesState State => ViewProperties.State;

        /// <summary>
        /// The table grid's selected cells, handed over by the view; the row delete is asked again
        /// whenever they change.
        /// </summary>
        public IList<GridViewCellInfo> SelectedCells
        {
            get => m_selectedCells;
            // The reference check stops the same collection from getting a second handler when it
            // is set again. Any change in the selection then re-queries DeleteRowCommand, which
            // the constructor creates as a DelegateCommand, so the cast holds.
            set
            {
                if (ReferenceEquals(m_selectedCells, value))
                {
                    return;
                }

                m_selectedCells = value;
                if (value is INotifyCollectionChanged cells)
                {
                    cells.CollectionChanged += (_, _) => ((DelegateCommand<IList<GridViewCellInfo>>)DeleteRowCommand).RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Refreshes the channels and then reconciles Rows with Labels by key. A label without a
        /// row gets a new row built with GetValue as its value callback, and a row whose label is
        /// gone is removed. The casts assume every channel item is a
        /// Scalar2TableChannelViewProperties.
        /// </summary>
        public void UpdateChannels()
        {
            foreach (var channel in Channels.Items)
            {
                ((Scalar2TableChannelViewProperties) channel).Update();
            }

            HasLists = Channels.Items.Any(c => c.ListChannelId != null);

            // Starts as every row; each row matched to a label is taken out, so only rows whose
            // label no longer exists remain.
            var obsolete = Rows.ToList();
            foreach (var label in Labels.Items)
            {
                var row = Rows.FirstOrDefault(r => r.Key == label.Key);
                if (row == null)
                {
                    Rows.Add(new Scalar2TableRowViewModel(ChannelId, (Scalar2LabelViewProperties) label, GetValue));
                }
                else
                {
                    obsolete.Remove(row);
                }
            }

            foreach (var row in obsolete)
            {
                Rows.Remove(row);
            }

            // Row order comes from Label.Index, not from the order of Labels.Items.
            Rows.Sort(r => r.Label.Index);

            // A list channel with no attribute key is a single source. When one exists, only the
            // first such channel can be sorted; otherwise every list-backed channel can.
            var singleSource = Channels.Items.FirstOrDefault(c => c.ListMeta != null && c.ListMeta.AttributeKey == null);
            if (singleSource != null)
            {
                foreach (Scalar2TableChannelViewProperties col in Channels.Items)
                {
                    col.CanBeSorted = col == singleSource;
                }
            }
            else
            {
                foreach (Scalar2TableChannelViewProperties col in Channels.Items)
                {
                    col.CanBeSorted = col.ListMeta != null;
                }
            }

            // Every label gets a row above, so no rows means there are no labels either.
            if (!Rows.Any())
            {
                // Delete unpopulated channels when no source.
                foreach (var channel in Channels.Items.ToList())
                {
                    Channels.Items.Remove(channel);
                }
            }
        }

        public FillDownHandler<Scalar2TableRowViewModel> FillDownHandler { get; }

        public ICommand RemoveScalarColumnCommand { get; }

        public ICommand FillDownCommand { get; }

        public ICommand DeleteRowCommand { get; }

        /// <summary>
        /// Removes the column's channel and then lets Scalar2Analysis.RemovedOrphanedLabels act on
        /// the table. Both steps share one transaction, so they undo together.
        /// </summary>
        private void HandleRemoveScalarColumn(Scalar2TableColumnSpecification column)
        {
            using var t = new ManuscriptViewModelUndoTransaction(ViewProperties.Document);
            Channels.Items.Remove(c => c.ChannelId == column.Id);
            Scalar2Analysis.RemovedOrphanedLabels(this);
            t.Commit();
        }

        public IDropTarget ChannelDropTarget { get; }

        public IDropSource ChannelDragSource { get; } = new ChannelsDragSource();

        public IColumnFactory ColumnFactory { get; }

        /// <summary>
        /// Creates a custom column whose overrides map each label, in Index order, to one input.
        /// </summary>
        public void AddCustomList(IReadOnlyList<string> inputs)
        {
            using var t = new ManuscriptViewModelUndoTransaction(ViewProperties.Document);
            // A non-null Key means the rows were keyed by a list attribute. Those labels are
            // cleared, and the table stops treating any column as the sort source.
            if (Key != null)
            {
                // Conversion from list -> custom.
                Key = null;
                Labels.Items.Clear();
                var sortSource = Channels.Items.FirstOrDefault(c => c.IsSortSource);
                if (sortSource != null)
                {
                    sortSource.IsSortSource = false;
                }
            }

            // Adds labels until there is one per input, each new one taking the next index. For
            // example, with 2 labels and 3 inputs, one label with Index 2 is added.
            while (inputs.Count > Labels.Items.Count)
            {
                Labels.Items.Add(new Scalar2LabelViewProperties
                {
                    Key = Manuscript.CreateChannelId(),
                    Index = Labels.Items.Count
                });
            }

            var column = new Scalar2TableChannelViewProperties(ViewProperties)
            {
                ChannelId = Manuscript.CreateChannelId(),
                Description = "Series",
                Parent = this
            };
            // Zip stops at the shorter sequence, so when there are more labels than inputs the
            // extra labels get no override.
            column.Overrides.Items.AddRange(Labels.Items.OrderBy(l => l.Index)
                .Zip(inputs, (label, input) => new Scalar2TableChannelOverride
                {
                    Key = label.Key,
                    OverrideId = input
                }));
            column.Initialize();
            Channels.Items.Add(column);
            t.Commit();
        }

        /// <summary>
        /// Adds a column that shows one constant source. If the table has no labels, it first
        /// creates one so the column has a row.
        /// </summary>
        public void AddConstant(string source)
        {
            using var t = new ManuscriptViewModelUndoTransaction(ViewProperties.Document);
            if (!Labels.Items.Any())
            {
                Labels.Items.Add(new Scalar2LabelViewProperties
                {
                    Key = Manuscript.CreateChannelId(),
                    Index = 0
                });
            }

            var column = new Scalar2TableChannelViewProperties(ViewProperties)
            {
                ChannelId = Manuscript.CreateChannelId(),
                Description = "Single series",
                Parent = this,
                ConstantChannelId = source
            };
            column.Initialize();
            Channels.Items.Add(column);
            t.Commit();
        }

        /// <summary>
        /// Adds a column bound to a list, first adjusting the table key and labels to fit it. An
        /// unknown list id returns before the commit, so nothing is recorded.
        /// </summary>
        public void AddList(string listId)
        {
            using var t = new ManuscriptViewModelUndoTransaction(ViewProperties.Document);
            var list = ViewProperties.GetListCalculationResult().ListFromListId(listId);
            if (list == null)
            {
                return;
            }

            // A non-constant channel is either a list column or a custom column. When none exists,
            // the new list's attribute key becomes the table key.
            if (!Channels.Items.Any(c => c.ConstantChannelId == null))
            {
                Key = list.ListMeta.AttributeKey;
            }
            else if (Key != null && list.ListMeta.AttributeKey == null)
            {
                // Converting for sources to a summary.
                Key = null;
                Labels.Items.Clear();
                var sortSource = Channels.Items.FirstOrDefault(c => c.IsSortSource);
                if (sortSource != null)
                {
                    sortSource.IsSortSource = false;
                }
            }

            // One label is needed per list item; existing labels are reused, and the loop below
            // only adds labels.
            var keys = list.ListMeta.Items.Select(i => i.KeyValue.GetId()).ToList();
            while (keys.Count > Labels.Items.Count)
            {
                Labels.Items.Add(new Scalar2LabelViewProperties
                {
                    Key = Manuscript.CreateChannelId(),
                    Index = Labels.Items.Count
                });
            }

            // The labels are bound to the list items' keys only if the new list has no attribute
            // key and no existing list channel already lacks one. This keeps the first such list
            // as the one that decides the row identities.
            if (Channels.Items.FirstOrDefault(c =>
                    c.ListChannelId != null
                    && ViewProperties.GetListCalculationResult().ListFromListId(c.ListChannelId) is { } existingList
                    && existingList.ListMeta.AttributeKey == null) == null && list.ListMeta.AttributeKey == null)
            {
                // Pairs labels in Index order with the item keys; when there are more labels than
                // keys, the surplus labels stay unbound.
                foreach (var (label, key) in Labels.Items.OrderBy(l => l.Index).Zip(keys, ValueTuple.Create))
                {
                    label.ListChannelKey = key;
                }
            }

            var column = new Scalar2TableChannelViewProperties(ViewProperties)
            {
                ChannelId = Manuscript.CreateChannelId(),
                ListChannelId = listId,
                Parent = this
            };
            column.Initialize();
            Channels.Items.Add(column);
            t.Commit();
        }

        /// <summary>
        /// Copies the input of one row in the column into the overrides of every row below it. The
        /// start is the selected cell's row when that cell is in this column, and otherwise the
        /// first row.
        /// </summary>
        private void ExecuteFillDown(Scalar2TableColumnSpecification column)
        {
            if (!Rows.Any())
            {
                return;
            }

            var cell = SelectedCells?.FirstOrDefault() ?? null;
            var firstRow = cell != null && ReferenceEquals(cell.Column.Header, column)
                           && cell.Item is Scalar2TableRowViewModel selected
                ? selected
                : Rows[0];

            var c = column.Channel;
            // The row's current input for this channel, whether it comes from the list, the
            // constant or an override, becomes the override value.
            var overrideKey = firstRow[c.ChannelId].InputChannelId;
            using var tran = new ManuscriptViewModelUndoTransaction(ViewProperties.Document,
                "Fill down of override");
            // Skipping by Label.Index assumes Rows is in index order. For example, starting at
            // index 1 of 4 rows fills the rows at indices 2 and 3; existing overrides are
            // overwritten, and missing ones are added.
            foreach (var key in Rows.Skip(firstRow.Label.Index + 1).Select(r => r.Label.Key))
            {
                var existing = c.Overrides.Items.FirstOrDefault(x => x.Key == key);
                if (existing != null)
                {
                    existing.OverrideId = overrideKey;
                }
                else
                {
                    c.Overrides.Items.Add(new Scalar2TableChannelOverride
                    {
                        Key = key, OverrideId = overrideKey
                    });
                }
            }

            tran.Commit();
        }

        /// <summary>
        /// Value callback given to each row: it finds the channel by id and asks it for the cell of
        /// the given label key. It returns null when no channel has that id.
        /// </summary>
        private Scalar2CellViewModel? GetValue(string columnId, string key)
        {
            return Channels.Items.OfType<Scalar2TableChannelViewProperties>()
                .FirstOrDefault(c => c.ChannelId == columnId)?.GetValue(key);
        }

        public ObservableCollection<Scalar2TableRowViewModel> Rows { get; } = new ObservableCollection<Scalar2TableRowViewModel>();

        public Scalar2ViewProperties ViewProperties { get; }

        public ITitleGeneratorBase TitleGeneratorBase { get; }

        /// <summary>
        /// Take(2) leaves Error and Missing, so Exclude is offered only for the per-calculation
        /// output type.
        /// </summary>
        public IEnumerable<ValueDescription<MissingInputMode>> MissingInputModeOptions =>
            ViewProperties.OutputType == Scalar2OutputType.PerCalculation ? m_missingInputModeOptions : m_missingInputModeOptions.Take(2);

        /// <summary>
        /// Subscribed only to OutputType, which is the one input MissingInputModeOptions depends
        /// on.
        /// </summary>
        private void OnViewPropertiesChanged(object? o, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(MissingInputModeOptions));
        }

        private sealed class ChannelsDragSource : IDropSource
        {
            /// <summary>
            /// Only table rows can be dragged; any other item gives no data, so the drag does not
            /// start.
            /// </summary>
            public IDataObject? CreateDataObject(object draggedItem)
            {
                return draggedItem is Scalar2TableRowViewModel r ? new DataObject(r) : null;
            }
        }

        private sealed class ChannelsDropTarget : IDropTarget
        {
            private readonly Scalar2TableViewProperties m_table;

            public ChannelsDropTarget(Scalar2TableViewProperties table)
            {
                m_table = table;
            }

            /// <summary>
            /// Handles two payloads: a channel selection, which becomes a new column, cell values
            /// or inserted rows, and a row of this table being moved.
            /// </summary>
            public bool IsValid(IDataObject data, DropTargetData dropData)
            {
                var s2DraggedSelection = data.GetData<Scalar2DraggedSelection>();
                if (s2DraggedSelection != null)
                {
                    // A dragged list always becomes a new column of the whole grid.
                    if (s2DraggedSelection.DraggedChannel.IsList)
                    {
                        dropData.InsertLocation = DropInsertLocation.AddToGrid;
                        dropData.VisualTargetItem = null;
                        return true;
                    }

                    // Outside a cell of a channel column the drop also adds a new column.
                    if (!(dropData.CellTarget is GridViewCell cell)
                        || cell.Column?.DataContext is not Scalar2TableChannelViewProperties channel)
                    {
                        dropData.InsertLocation = DropInsertLocation.AddToGrid;
                        dropData.VisualTargetItem = null;
                        return true;
                    }

                    if (!(dropData.TargetItem is Scalar2TableRowViewModel target))
                    {
                        return false;
                    }

                    // InsertLocation stays as the grid set it, as insert before or after, unless
                    // the checks below make this a replace-in-cell drop.
                    dropData.VisualTargetItem = dropData.CellTarget;
                    // The edge rows have wider insert bands. On the top row only a position
                    // between 0.5 and 0.8 replaces the cell, and on the bottom row only one
                    // between 0.2 and 0.5 does. Other rows use 0.2 to 0.8. A single-row table
                    // counts as bottom, not top.
                    var bottom = target.Label.Index == m_table.Labels.Items.Count - 1;
                    var top = !bottom && target.Label.Index == 0;
                    // Lists, constants and any selection that contains a list can only replace the
                    // cell, never insert rows.
                    if (channel.ListChannelId != null // Can't insert to a list
                        || s2DraggedSelection.Selection.Any(x => x.IsList)
                        || channel.ConstantChannelId != null // Can't insert to a constant
                        || (dropData.DropPosition > (top ? .5 : .2)
                            && dropData.DropPosition < (bottom ? .5 : .8)))
                    {
                        dropData.InsertLocation = DropInsertLocation.AddToCell;
                    }

                    return true;
                }

                // A row may be dropped only within its own table and not onto itself.
                var draggedItem = data.GetData<Scalar2TableRowViewModel>();
                return draggedItem != null
                    && draggedItem.TableId == m_table.ChannelId
                    && !ReferenceEquals(draggedItem, dropData.TargetItem);
            }

            public void DoDrop(IDataObject data, DropTargetData dropData)
            {
                var draggedSelection = data.GetData<Scalar2DraggedSelection>();
                if (draggedSelection != null)
                {
                    // New-column drop: each dragged list becomes its own list column, and any
                    // other selection becomes one custom column holding all the dragged channels
                    // in order.
                    if (dropData.InsertLocation == DropInsertLocation.AddToGrid)
                    {
                        // New item.
                        if (draggedSelection.DraggedChannel?.AnalysisChannelId == null)
                        {
                            return;
                        }

                        if (draggedSelection.DraggedChannel.IsList)
                        {
                            foreach (var list in draggedSelection.Selection.Where(x => x.IsList).ToList())
                            {
                                m_table.AddList(list.AnalysisChannelId);
                            }
                        }
                        else
                        {
                            m_table.AddCustomList(draggedSelection.Selection.Select(x => x.AnalysisChannelId).ToList());
                        }

                        return;
                    }

                    if (dropData.CellTarget is GridViewCell c
                        && c.ParentRow.Item is Scalar2TableRowViewModel
                        && c.Column.DataContext is Scalar2TableChannelViewProperties chan)
                    {
                        var dragCount = draggedSelection.Selection.Count;
                        // Falls back to the label count, which is one past the last row, when the
                        // original target is not a row.
                        var dropIndex = ((dropData.OriginalTargetItem as Scalar2TableRowViewModel)
                            ?.Label.Index ?? m_table.Labels.Items.Count);
                        if (dropData.InsertLocation == DropInsertLocation.AddToCell)
                        {
                            // A constant column takes only the dragged channel and ignores the
                            // rest of the selection.
                            if (chan.ConstantChannelId != null)
                            {
                                chan.ConstantChannelId = draggedSelection.DraggedChannel.AnalysisChannelId;
                                return;
                            }

                            // Fills consecutive rows starting at the target; dragged items beyond
                            // the last label are dropped.
                            for (var i = 0; i < dragCount; i++)
                            {
                                var label = m_table.Labels.Items.FirstOrDefault(x => x.Index == dropIndex + i);
                                if (label != null)
                                {
                                    chan.SetValue(label.Key, draggedSelection.Selection[i]);
                                }
                            }
                        }
                        else
                        {
                            // Inserts dragCount rows at the drop point. Later labels are shifted
                            // to open a gap, and each new label gets an override in this column.
                            // For example, dropping 2 items after the row at index 3 makes
                            // dropIndex 4; labels from 4 move to 6 and above, and the new labels
                            // take 4 and 5.
                            dropIndex += dropData.InsertLocation == DropInsertLocation.Before ? 0 : 1;
                            using var t = new ManuscriptViewModelUndoTransaction(m_table.ViewProperties.Document);
                            foreach (var label in m_table.Labels.Items)
                            {
                                if (label.Index >= dropIndex)
                                {
                                    label.Index += dragCount;
                                }
                            }

                            for (var i = 0; i < dragCount; i++)
                            {
                                var key = Manuscript.CreateChannelId();
                                m_table.Labels.Items.Add(new Scalar2LabelViewProperties
                                {
                                    Key = key,
                                    Index = dropIndex + i
                                });
                                chan.Overrides.Items.Add(new Scalar2TableChannelOverride
                                {
                                    Key = key,
                                    OverrideId = draggedSelection.Selection[i].AnalysisChannelId
                                });
                            }

                            t.Commit();
                        }
                    }
                }
                else
                {
                    var draggedItem = data.GetData<Scalar2TableRowViewModel>();
                    if (draggedItem != null)
                    {
                        // Row reorder: the target index is moved one on for an after-drop before
                        // the row is moved.
                        using var t = new ManuscriptViewModelUndoTransaction(m_table.ViewProperties.Document, "Reording rows");
                        var droppedIndex = m_table.Rows.IndexOf(dropData.TargetItem as Scalar2TableRowViewModel);
                        var draggedIndex = m_table.Rows.IndexOf(draggedItem);
                        if (dropData.InsertLocation == DropInsertLocation.After)
                        {
                            droppedIndex++;
                        }

                        m_table.Rows.NaturalMove(draggedIndex, droppedIndex);
                        // After a manual reorder, no channel stays marked as the sort source.
                        foreach (var channel in m_table.Channels.Items.ToList())
                        {
                            channel.IsSortSource = false;
                        }
                        
                        // The snapshot lets the labels be renumbered in their new row order.
                        foreach (var (r, i) in m_table.Rows.Select((r, i) => (r, i)).ToList())
                        {
                            r.Label.Index = i;
                        }

                        // Reports the change to the document for this analysis before the
                        // transaction is committed.
                        m_table.ViewProperties.Document.PropertiesChanged(m_table.ViewProperties.AnalysisId,
                            m_table.ViewProperties, null);
                        t.Commit();
                    }
                }
            }
        }
    }
}
