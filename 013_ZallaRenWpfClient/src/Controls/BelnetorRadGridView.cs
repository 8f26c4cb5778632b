using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// The grid of the analysis panels. An editor in a cell marked <c>SelectRowOnFocus</c> (a check
	/// box, say) selects its row when it gets the focus, so that the commands on the selected rows
	/// act on the row being edited.
	/// </summary>
	public class BelnetorRadGridView : RadGridView
	{
		public static readonly DependencyProperty SelectRowOnFocusProperty = DependencyProperty.RegisterAttached(
			"SelectRowOnFocus", typeof(bool), typeof(BelnetorRadGridView), new PropertyMetadata(false, OnSelectRowOnFocusChanged));

		public static bool GetSelectRowOnFocus(DependencyObject element) => (bool)element.GetValue(SelectRowOnFocusProperty);

		public static void SetSelectRowOnFocus(DependencyObject element, bool value) => element.SetValue(SelectRowOnFocusProperty, value);

		/// <summary>
		/// Marks a column built in code whose width its owner restores from saved view state (the
		/// Scalar2 table's columns).
		/// </summary>
		public static readonly DependencyProperty BindWidthProperty = DependencyProperty.RegisterAttached(
			"BindWidth", typeof(bool), typeof(BelnetorRadGridView), new PropertyMetadata(false));

		public static bool GetBindWidth(DependencyObject element) => (bool)element.GetValue(BindWidthProperty);

		public static void SetBindWidth(DependencyObject element, bool value) => element.SetValue(BindWidthProperty, value);

		/// <summary>
		/// The analysis' fill-down handler (a <c>SimpleFillDownHandler&lt;T&gt;</c>): it fills down over
		/// this grid's rows in their shown order, from and to the selected ones.
		/// </summary>
		public static readonly DependencyProperty FillDownHandlerProperty = DependencyProperty.Register(
			nameof(FillDownHandler), typeof(object), typeof(BelnetorRadGridView), new PropertyMetadata(null, OnFillDownHandlerChanged));

		public object? FillDownHandler
		{
			get => GetValue(FillDownHandlerProperty);
			set => SetValue(FillDownHandlerProperty, value);
		}

		private static void OnFillDownHandlerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var grid = (BelnetorRadGridView)d;
			var type = e.NewValue?.GetType();
			type?.GetProperty("ControlItems")?.SetValue(e.NewValue, grid.Items);
			type?.GetProperty("SelectedItems")?.SetValue(e.NewValue, grid.SelectedItems);
		}

		private static void OnSelectRowOnFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not UIElement element)
				return;
			element.GotFocus -= SelectRow;
			if ((bool)e.NewValue)
				element.GotFocus += SelectRow;
		}

		private static void SelectRow(object sender, RoutedEventArgs e)
		{
			if (sender is not FrameworkElement element)
				return;
			DependencyObject? parent = element;
			while (parent != null && parent is not DataGrid)
				parent = VisualTreeHelper.GetParent(parent);
			if (parent is DataGrid grid && element.DataContext != null && grid.Items.Contains(element.DataContext))
				grid.SelectedItem = element.DataContext;
		}
	}
}
