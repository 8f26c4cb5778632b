// Stand-in for Telerik UI for WPF (RadGridView, RadTreeListView and their columns): the Telerik
// grid is WPF's DataGrid here, its columns are made into DataGrid columns.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeList;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public enum SortingState
    {
        None,
        Ascending,
        Descending,
    }

    /// <summary>A control that shows data items and keeps one selected.</summary>
    public class DataControl : DataGrid
    {
        public DataControl()
        {
            Office2013Palette.Palette.Apply(this);
        }
    }

    /// <summary>A column of a Telerik grid; the grid shows it through a DataGrid column made from it.</summary>
    public class GridViewColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(
            nameof(IsVisible), typeof(bool), typeof(GridViewColumn), new PropertyMetadata(true, (d, _) => ((GridViewColumn)d).Update()));

        public static readonly DependencyProperty HeaderCellStyleProperty = DependencyProperty.Register(
            nameof(HeaderCellStyle), typeof(Style), typeof(GridViewColumn), new PropertyMetadata(null, (d, _) => ((GridViewColumn)d).Update()));

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public Style? HeaderCellStyle
        {
            get => (Style?)GetValue(HeaderCellStyleProperty);
            set => SetValue(HeaderCellStyleProperty, value);
        }

        public object? Header { get; set; }

        public string? UniqueName { get; set; }

        public DataGridLength Width { get; set; } = DataGridLength.Auto;

        public double MinWidth { get; set; } = 20d;

        public bool IsReadOnly { get; set; }

        public bool IsSortable { get; set; } = true;

        public string? SortMemberPath { get; set; }

        /// <summary>
        /// This stub never changes this, so it stays None even after the DataGrid sorts the column.
        /// In Telerik it follows the column's sort and can be set to sort the column.
        /// </summary>
        public SortingState SortingState { get; internal set; }

        public DataTemplate? CellTemplate { get; set; }

        public string? ColumnGroupName { get; set; }

        public Type? DataType { get; set; }

        /// <summary>
        /// This value is read-only here, and it is -1 until the grid has made the DataGrid column.
        /// Telerik's DisplayIndex can be set to reorder columns.
        /// </summary>
        public int DisplayIndex => DataGridColumn?.DisplayIndex ?? -1;

        internal DataGridColumn? DataGridColumn { get; private set; }

        internal DataGridColumn CreateDataGridColumn(IEnumerable<GridViewColumnGroup> groups)
        {
            // The group header is repeated above the header of each column in the group. Telerik
            // draws one common header that spans the columns of the group.
            var group = ColumnGroupName == null ? null : groups.FirstOrDefault(g => g.Name == ColumnGroupName);
            DataGridColumn = new DataGridTemplateColumn
            {
                Header = group == null ? Header : new StackPanel { Children = { new ContentPresenter { Content = group.Header }, new ContentPresenter { Content = Header } } },
                Width = Width,
                MinWidth = MinWidth,
                IsReadOnly = IsReadOnly,
                CanUserSort = IsSortable,
                SortMemberPath = SortMemberPath ?? (this as GridViewBoundColumnBase)?.DataMemberBinding?.Path?.Path,
                CellTemplate = CellTemplate ?? CreateCellTemplate(false),
                CellEditingTemplate = IsReadOnly ? null : CreateCellTemplate(true),
                ClipboardContentBinding = (this as GridViewBoundColumnBase)?.DataMemberBinding,
            };
            Update();
            return DataGridColumn;
        }

        internal GridViewColumn Copy()
        {
            var copy = (GridViewColumn)Activator.CreateInstance(GetType())!;
            copy.Header = Header;
            copy.UniqueName = UniqueName;
            copy.Width = Width;
            copy.MinWidth = MinWidth;
            copy.IsReadOnly = IsReadOnly;
            copy.IsSortable = IsSortable;
            copy.SortMemberPath = SortMemberPath;
            copy.CellTemplate = CellTemplate;
            copy.DataType = DataType;
            if (this is GridViewBoundColumnBase bound)
                ((GridViewBoundColumnBase)copy).DataMemberBinding = bound.DataMemberBinding;
            copy.SetBinding(IsVisibleProperty, new Binding(nameof(IsVisible)) { Source = this });
            return copy;
        }

        protected virtual DataTemplate? CreateCellTemplate(bool editing) => null;

        private void Update()
        {
            if (DataGridColumn == null)
                return;
            DataGridColumn.Visibility = IsVisible ? Visibility.Visible : Visibility.Collapsed;
            // A style is applied only if its TargetType is DataGridColumnHeader or one of its base
            // types. A style written for Telerik's GridViewHeaderCell is therefore ignored here.
            if (HeaderCellStyle?.TargetType?.IsAssignableFrom(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader)) == true)
                DataGridColumn.HeaderStyle = HeaderCellStyle;
        }
    }

    /// <summary>A column bound to a member of the row's item.</summary>
    public class GridViewBoundColumnBase : GridViewColumn
    {
        public Binding? DataMemberBinding { get; set; }

        protected override DataTemplate? CreateCellTemplate(bool editing)
        {
            if (DataMemberBinding == null)
                return null;
            var binding = new Binding { Path = DataMemberBinding.Path, Converter = DataMemberBinding.Converter, StringFormat = DataMemberBinding.StringFormat, Mode = editing ? BindingMode.TwoWay : BindingMode.OneWay };
            // Every bound column shows a TextBlock and edits with a TextBox, whatever its data
            // type, and DataType is never read. Telerik's data column picks its editor by type,
            // for example a check box for bool.
            var element = new FrameworkElementFactory(editing ? typeof(TextBox) : typeof(TextBlock));
            element.SetBinding(editing ? TextBox.TextProperty : TextBlock.TextProperty, binding);
            var template = new DataTemplate { VisualTree = element };
            template.Seal();
            return template;
        }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase
    {
    }

    /// <summary>The columns of a grid, also found by their unique name.</summary>
    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
        public GridViewColumn? this[string uniqueName] => this.FirstOrDefault(c => c.UniqueName == uniqueName);
    }

    /// <summary>A named group of columns, shown above the headers of the columns that name it.</summary>
    public class GridViewColumnGroup
    {
        public string? Name { get; set; }

        public object? Header { get; set; }
    }

    /// <summary>A cell of a grid: the row's item and the column.</summary>
    public class GridViewCellInfo
    {
        public GridViewCellInfo(object? item, GridViewColumn? column)
        {
            Item = item;
            Column = column!;
        }

        public object? Item { get; }

        public GridViewColumn Column { get; }
    }

    public class GridViewSortingEventArgs : CancelEventArgs
    {
        public GridViewSortingEventArgs(GridViewDataControl dataControl, GridViewColumn? column, SortingState oldSortingState, SortingState newSortingState)
        {
            DataControl = dataControl;
            Column = column;
            OldSortingState = oldSortingState;
            NewSortingState = newSortingState;
        }

        public GridViewDataControl DataControl { get; }

        public GridViewColumn? Column { get; }

        public SortingState OldSortingState { get; }

        public SortingState NewSortingState { get; }
    }

    public class GridViewSortedEventArgs : EventArgs
    {
        public GridViewSortedEventArgs(GridViewColumn? column)
        {
            Column = column;
        }

        public GridViewColumn? Column { get; }
    }

    public class GridViewCurrentCellInfoChangedEventArgs : EventArgs
    {
        public GridViewCurrentCellInfoChangedEventArgs(GridViewCellInfo? oldCellInfo, GridViewCellInfo? newCellInfo)
        {
            OldCellInfo = oldCellInfo;
            NewCellInfo = newCellInfo;
        }

        public GridViewCellInfo? OldCellInfo { get; }

        public GridViewCellInfo? NewCellInfo { get; }
    }

    public static class RadGridViewCommands
    {
        /// <summary>Ends the edit of the grid that has the focus, keeping the edited value.</summary>
        public static ICommand CommitEdit { get; } = new RoutedUICommand("Commit edit", nameof(CommitEdit), typeof(RadGridViewCommands));
    }

    /// <summary>The row of an item in a Telerik grid.</summary>
    public class RadRowItem : DataGridRow
    {
    }

    /// <summary>The child rows of a row: the items that the binding finds on the row's item.</summary>
    public class TableDefinition
    {
        public Binding? ItemsSource { get; set; }
    }

    public class TreeListViewTableDefinition : TableDefinition
    {
    }

    public class RadGridView : GridViewDataControl
    {
    }

    /// <summary>
    /// A grid whose rows can be expanded to show their child items (found through the child table
    /// definition) in a grid below the row, with the same columns.
    /// </summary>
    public class RadTreeListView : GridViewDataControl
    {
        public static readonly RoutedEvent RowIsExpandedChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(RowIsExpandedChanged), RoutingStrategy.Bubble, typeof(EventHandler<RowEventArgs>), typeof(RadTreeListView));

        public RadTreeListView()
        {
            RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
            RowDetailsTemplate = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };
            LoadingRowDetails += (_, e) => ((ContentPresenter)e.DetailsElement).Content = CreateChildGrid(e.Row.Item);
        }

        public event EventHandler<RowEventArgs> RowIsExpandedChanged
        {
            add => AddHandler(RowIsExpandedChangedEvent, value);
            remove => RemoveHandler(RowIsExpandedChangedEvent, value);
        }

        public void ExpandHierarchyItem(object item) => SetExpanded(item, true);

        public void CollapseHierarchyItem(object item) => SetExpanded(item, false);

        protected override DependencyObject GetContainerForItemOverride() => new TreeListViewRow();

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (SelectedItem != null && e.Key is Key.Right or Key.Left or Key.Add or Key.Subtract)
            {
                SetExpanded(SelectedItem, e.Key is Key.Right or Key.Add);
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        private void SetExpanded(object item, bool expanded)
        {
            if (ItemContainerGenerator.ContainerFromItem(item) is not TreeListViewRow row || row.IsExpanded == expanded)
                return;
            row.IsExpanded = expanded;
            row.DetailsVisibility = expanded ? Visibility.Visible : Visibility.Collapsed;
            RaiseEvent(new RowEventArgs(RowIsExpandedChangedEvent, this, row));
        }

        private RadTreeListView? CreateChildGrid(object item)
        {
            var binding = ChildTableDefinitions.FirstOrDefault()?.ItemsSource;
            if (binding == null)
                return null;
            var child = new RadTreeListView { AutoGenerateColumns = AutoGenerateColumns, IsReadOnly = IsReadOnly, HeadersVisibility = DataGridHeadersVisibility.None, DataContext = item };
            foreach (var definition in ChildTableDefinitions)
                child.ChildTableDefinitions.Add(definition);
            // Only IsVisible stays bound to the parent's column. The child grid's widths, sorting
            // and column order are its own. Telerik's tree list shows child rows in the parent's
            // own columns, indented under their parent row.
            foreach (var column in Columns)
                child.Columns.Add(column.Copy());
            child.SetBinding(ItemsSourceProperty, new Binding { Path = binding.Path, Source = item });
            return child;
        }
    }
}

namespace Telerik.Windows.Controls.TreeList
{
    /// <summary>A row of a tree list, which is expanded or not.</summary>
    public class TreeListViewRow : GridViewRow
    {
        /// <summary>
        /// Here this is a plain flag: setting it neither shows the details nor raises
        /// RowIsExpandedChanged, which happen only through the tree list's SetExpanded. In Telerik,
        /// setting IsExpanded expands or collapses the row.
        /// </summary>
        public bool IsExpanded { get; set; }
    }
}
