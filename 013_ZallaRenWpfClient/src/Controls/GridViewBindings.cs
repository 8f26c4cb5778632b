using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// What an analysis grid hands its view model: its selected items or cells, set on the member of
	/// its data context that SelectedItemsTarget or SelectedCellsTarget names; its columns, made by
	/// ColumnFactory for each item of ColumnsSource; and its copy, paste and delete (Ctrl+C, Ctrl+V,
	/// Del, or ApplicationCommands.Copy, Paste and Delete aimed at it) of the selected cells, run as
	/// CopyCellsCommand, PasteCellsCommand and DeleteCellsCommand with a <see cref="CustomCopyEventArgs"/>.
	/// </summary>
	public static class GridViewBindings
	{
		public static readonly DependencyProperty SelectedItemsTargetProperty = DependencyProperty.RegisterAttached(
			"SelectedItemsTarget", typeof(string), typeof(GridViewBindings), new PropertyMetadata(null, OnSelectionTargetChanged));

		public static readonly DependencyProperty SelectedCellsTargetProperty = DependencyProperty.RegisterAttached(
			"SelectedCellsTarget", typeof(string), typeof(GridViewBindings), new PropertyMetadata(null, OnSelectionTargetChanged));

		public static readonly DependencyProperty ColumnFactoryProperty = DependencyProperty.RegisterAttached(
			"ColumnFactory", typeof(IColumnFactory), typeof(GridViewBindings), new PropertyMetadata(null, OnColumnsChanged));

		public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.RegisterAttached(
			"ColumnsSource", typeof(IEnumerable), typeof(GridViewBindings), new PropertyMetadata(null, OnColumnsChanged));

		public static readonly DependencyProperty CopyCellsCommandProperty = DependencyProperty.RegisterAttached(
			"CopyCellsCommand", typeof(ICommand), typeof(GridViewBindings), new PropertyMetadata(null, OnCommandChanged));

		public static readonly DependencyProperty PasteCellsCommandProperty = DependencyProperty.RegisterAttached(
			"PasteCellsCommand", typeof(ICommand), typeof(GridViewBindings), new PropertyMetadata(null, OnCommandChanged));

		public static readonly DependencyProperty DeleteCellsCommandProperty = DependencyProperty.RegisterAttached(
			"DeleteCellsCommand", typeof(ICommand), typeof(GridViewBindings), new PropertyMetadata(null, OnCommandChanged));

		private static readonly DependencyProperty ColumnMakerProperty = DependencyProperty.RegisterAttached(
			"ColumnMaker", typeof(ColumnMaker), typeof(GridViewBindings), new PropertyMetadata(null));

		public static string GetSelectedItemsTarget(DependencyObject element) => (string)element.GetValue(SelectedItemsTargetProperty);

		public static void SetSelectedItemsTarget(DependencyObject element, string value) => element.SetValue(SelectedItemsTargetProperty, value);

		public static string GetSelectedCellsTarget(DependencyObject element) => (string)element.GetValue(SelectedCellsTargetProperty);

		public static void SetSelectedCellsTarget(DependencyObject element, string value) => element.SetValue(SelectedCellsTargetProperty, value);

		public static IColumnFactory GetColumnFactory(DependencyObject element) => (IColumnFactory)element.GetValue(ColumnFactoryProperty);

		public static void SetColumnFactory(DependencyObject element, IColumnFactory value) => element.SetValue(ColumnFactoryProperty, value);

		public static IEnumerable GetColumnsSource(DependencyObject element) => (IEnumerable)element.GetValue(ColumnsSourceProperty);

		public static void SetColumnsSource(DependencyObject element, IEnumerable value) => element.SetValue(ColumnsSourceProperty, value);

		public static ICommand GetCopyCellsCommand(DependencyObject element) => (ICommand)element.GetValue(CopyCellsCommandProperty);

		public static void SetCopyCellsCommand(DependencyObject element, ICommand value) => element.SetValue(CopyCellsCommandProperty, value);

		public static ICommand GetPasteCellsCommand(DependencyObject element) => (ICommand)element.GetValue(PasteCellsCommandProperty);

		public static void SetPasteCellsCommand(DependencyObject element, ICommand value) => element.SetValue(PasteCellsCommandProperty, value);

		public static ICommand GetDeleteCellsCommand(DependencyObject element) => (ICommand)element.GetValue(DeleteCellsCommandProperty);

		public static void SetDeleteCellsCommand(DependencyObject element, ICommand value) => element.SetValue(DeleteCellsCommandProperty, value);

		private static void OnSelectionTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not GridViewDataControl grid)
				return;
			grid.DataContextChanged -= OnDataContextChanged;
			grid.DataContextChanged += OnDataContextChanged;
			HandOverSelection(grid);
		}

		private static void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) => HandOverSelection((GridViewDataControl)sender);

		/// <summary>
		/// The grid's selection lists stay the same objects, so each data context gets them once.
		/// </summary>
		private static void HandOverSelection(GridViewDataControl grid)
		{
			SetMember(grid.DataContext, GetSelectedItemsTarget(grid), grid.SelectedItems);
			SetMember(grid.DataContext, GetSelectedCellsTarget(grid), grid.SelectedCells);
		}

		private static void SetMember(object owner, string name, object value)
		{
			if (owner != null && !string.IsNullOrEmpty(name))
				owner.GetType().GetProperty(name)?.SetValue(owner, value);
		}

		private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not GridViewDataControl grid)
				return;
			if (grid.GetValue(ColumnMakerProperty) is not ColumnMaker maker)
			{
				maker = new ColumnMaker(grid);
				grid.SetValue(ColumnMakerProperty, maker);
			}

			maker.Update();
		}

		private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not GridViewDataControl grid)
				return;
			CommandManager.RemovePreviewCanExecuteHandler(grid, OnPreviewCanExecute);
			CommandManager.RemovePreviewExecutedHandler(grid, OnPreviewExecuted);
			CommandManager.AddPreviewCanExecuteHandler(grid, OnPreviewCanExecute);
			CommandManager.AddPreviewExecutedHandler(grid, OnPreviewExecuted);
		}

		/// <summary>
		/// A text box being edited in a cell keeps its own copy, paste and delete.
		/// </summary>
		private static ICommand CommandFor(GridViewDataControl grid, RoutedEventArgs e, ICommand routedCommand)
		{
			if (e.OriginalSource is TextBox)
				return null;
			if (routedCommand == ApplicationCommands.Copy)
				return GetCopyCellsCommand(grid);
			if (routedCommand == ApplicationCommands.Paste)
				return GetPasteCellsCommand(grid);
			return routedCommand == ApplicationCommands.Delete ? GetDeleteCellsCommand(grid) : null;
		}

		private static void OnPreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (CommandFor((GridViewDataControl)sender, e, e.Command) == null)
				return;
			e.CanExecute = true;
			e.Handled = true;
		}

		private static void OnPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var grid = (GridViewDataControl)sender;
			var command = CommandFor(grid, e, e.Command);
			if (command == null)
				return;
			command.Execute(new CustomCopyEventArgs(grid, grid.SelectedCells.ToList()));
			e.Handled = true;
		}

		/// <summary>
		/// Keeps the grid's made columns in step with the source list: on each change of the list,
		/// the factory or the source, the made columns go and are made again.
		/// </summary>
		private sealed class ColumnMaker
		{
			private readonly GridViewDataControl m_grid;
			private readonly List<GridViewColumn> m_columns = new List<GridViewColumn>();
			private INotifyCollectionChanged m_source;

			public ColumnMaker(GridViewDataControl grid)
			{
				m_grid = grid;
			}

			public void Update()
			{
				var source = GetColumnsSource(m_grid);
				if (!ReferenceEquals(source, m_source))
				{
					if (m_source != null)
						m_source.CollectionChanged -= OnSourceChanged;
					m_source = source as INotifyCollectionChanged;
					if (m_source != null)
						m_source.CollectionChanged += OnSourceChanged;
				}

				foreach (var column in m_columns)
					m_grid.Columns.Remove(column);
				m_columns.Clear();
				var factory = GetColumnFactory(m_grid);
				if (factory == null || source == null)
					return;
				foreach (var item in source)
				{
					var column = factory.CreateColumn(item);
					if (column == null)
						continue;
					m_columns.Add(column);
					m_grid.Columns.Add(column);
				}
			}

			private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e) => Update();
		}
	}
}
