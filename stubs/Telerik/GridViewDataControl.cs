// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.GridView): the grid's data control,
// rows, cells and row events, on WPF's DataGrid.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>Takes what a grid copies instead of the system clipboard.</summary>
    public interface IGridViewClipboardProvider
    {
        void SetClipboardDataObject(object data);
    }

    public class GridViewRowItem : RadRowItem
    {
    }

    public class GridViewRow : GridViewRowItem
    {
    }

    public class GridViewCell : DataGridCell
    {
        public new GridViewColumn? Column { get; set; }

        /// <summary>The row that holds the cell: its nearest row ancestor.</summary>
        public GridViewRowItem? ParentRow
        {
            get
            {
                DependencyObject? parent = this;
                while (parent != null && parent is not GridViewRowItem)
                    parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
                return (GridViewRowItem?)parent;
            }
        }
    }

    public class RowEventArgs : RadRoutedEventArgs
    {
        public RowEventArgs(RoutedEvent routedEvent, object source, GridViewRowItem row)
            : base(routedEvent, source)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; }
    }

    /// <summary>
    /// The grid: its Telerik columns become DataGrid columns, its filter descriptors filter the
    /// items, sorting is reported with the Telerik sorting states, and its selected and current
    /// cells are given as Telerik cell infos.
    /// </summary>
    public class GridViewDataControl : DataControl
    {
        private GridViewCellInfo? m_currentCellInfo;
        private bool m_isEditing;

        public GridViewDataControl()
        {
            Columns.CollectionChanged += (_, _) => SyncColumns();
            ColumnGroups.CollectionChanged += (_, _) => SyncColumns();
            FilterDescriptors.CollectionChanged += (_, _) => Items.Filter = FilterDescriptors.Count == 0 ? null : FilterDescriptors.PassesFilter;
            base.SelectedCellsChanged += (_, _) =>
            {
                SelectedCells.Clear();
                foreach (var cell in base.SelectedCells)
                    SelectedCells.Add(new GridViewCellInfo(cell.Item, ToGridViewColumn(cell.Column)));
            };
            CurrentCellChanged += (_, _) =>
            {
                var old = m_currentCellInfo;
                m_currentCellInfo = CurrentCell.Item == null ? null : new GridViewCellInfo(CurrentCell.Item, ToGridViewColumn(CurrentCell.Column));
                CurrentCellInfoChanged?.Invoke(this, new GridViewCurrentCellInfoChangedEventArgs(old, m_currentCellInfo));
            };
            BeginningEdit += (_, _) => m_isEditing = true;
            CellEditEnding += (_, _) => m_isEditing = false;
            CommandBindings.Add(new CommandBinding(RadGridViewCommands.CommitEdit,
                (_, _) => CommitEdit(DataGridEditingUnit.Row, true),
                (_, e) => e.CanExecute = m_isEditing));
        }

        public static IGridViewClipboardProvider? GlobalClipboardProvider { get; set; }

        public new GridViewColumnCollection Columns { get; } = new();

        public new ObservableCollection<GridViewCellInfo> SelectedCells { get; } = new();

        public ObservableCollection<GridViewColumnGroup> ColumnGroups { get; } = new();

        public FilterDescriptorCollection FilterDescriptors { get; } = new();

        public SortDescriptorCollection SortDescriptors { get; } = new();

        public ObservableCollection<TableDefinition> ChildTableDefinitions { get; } = new();

        public GridViewCellInfo? CurrentCellInfo => m_currentCellInfo;

        public new event EventHandler<GridViewSortingEventArgs>? Sorting;

        public event EventHandler<GridViewSortedEventArgs>? Sorted;

        public event EventHandler<GridViewCurrentCellInfoChangedEventArgs>? CurrentCellInfoChanged;

        protected override DependencyObject GetContainerForItemOverride() => new GridViewRow();

        /// <summary>Sorting goes None, Ascending, Descending, None; a cancelled Sorting leaves it.</summary>
        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            var column = ToGridViewColumn(eventArgs.Column);
            var old = column?.SortingState ?? SortingState.None;
            var next = old switch { SortingState.None => SortingState.Ascending, SortingState.Ascending => SortingState.Descending, _ => SortingState.None };
            var args = new GridViewSortingEventArgs(this, column, old, next);
            Sorting?.Invoke(this, args);
            eventArgs.Handled = true;
            if (args.Cancel)
                return;

            // Each sort clears the sorting of every other column, so only one column is ever
            // sorted in this stub, unlike Telerik's RadGridView, where holding Shift while
            // clicking a header adds that column to the existing sort.
            foreach (var other in Columns)
                other.SortingState = SortingState.None;
            foreach (var dataGridColumn in base.Columns)
                dataGridColumn.SortDirection = null;
            Items.SortDescriptions.Clear();
            SortDescriptors.Clear();
            if (column != null && next != SortingState.None)
            {
                column.SortingState = next;
                var direction = next == SortingState.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;
                eventArgs.Column.SortDirection = direction;
                Items.SortDescriptions.Add(new SortDescription(eventArgs.Column.SortMemberPath, direction));
                SortDescriptors.Add(new SortDescriptor { Member = eventArgs.Column.SortMemberPath, SortDirection = direction });
            }

            Sorted?.Invoke(this, new GridViewSortedEventArgs(column));
        }

        /// <summary>With a clipboard provider, the selected cells go to it as tab-separated text.</summary>
        protected override void OnExecutedCopy(ExecutedRoutedEventArgs args)
        {
            if (GlobalClipboardProvider == null)
            {
                base.OnExecutedCopy(args);
                return;
            }

            var text = new StringBuilder();
            foreach (var row in base.SelectedCells.GroupBy(c => c.Item))
            {
                text.AppendJoin('\t', row.OrderBy(c => c.Column.DisplayIndex).Select(c => CellText(c)));
                text.AppendLine();
            }

            var data = new DataObject();
            data.SetText(text.ToString());
            GlobalClipboardProvider.SetClipboardDataObject(data);
            args.Handled = true;
        }

        private static string CellText(DataGridCellInfo cell) =>
            cell.Column.OnCopyingCellClipboardContent(cell.Item)?.ToString() ?? string.Empty;

        private GridViewColumn? ToGridViewColumn(DataGridColumn? column) =>
            column == null ? null : Columns.FirstOrDefault(c => ReferenceEquals(c.DataGridColumn, column));

        private void SyncColumns()
        {
            base.Columns.Clear();
            foreach (var column in Columns)
                base.Columns.Add(column.CreateDataGridColumn(ColumnGroups));
        }
    }
}
