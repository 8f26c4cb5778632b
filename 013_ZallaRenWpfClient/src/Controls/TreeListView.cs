/*
 * Mirrors the tree's own selection into a new two-way SelectedItem property and, the other way,
 * selects the container of a value that a binding sets.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// A tree view whose selected item can be bound both ways (the plain tree view's is read-only).
	/// </summary>
	public class TreeListView : TreeView
	{
		public static new readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
			nameof(SelectedItem), typeof(object), typeof(TreeListView),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

		public new object? SelectedItem
		{
			get => GetValue(SelectedItemProperty);
			set => SetValue(SelectedItemProperty, value);
		}

		protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
		{
			base.OnSelectedItemChanged(e);
			// This write re-enters the static callback below, where the item is already selected,
			// so setting IsSelected again changes nothing.
			SelectedItem = e.NewValue;
		}

		private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tree = (TreeListView)d;
			// The tree's own generator holds only top-level containers, so a nested or not yet
			// generated value finds none and is not selected.
			if (e.NewValue != null && tree.ItemContainerGenerator.ContainerFromItem(e.NewValue) is TreeViewItem item)
			{
				item.IsSelected = true;
			}
		}
	}
}
