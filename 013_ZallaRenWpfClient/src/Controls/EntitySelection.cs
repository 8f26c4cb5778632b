using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CommonServiceLocator;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// Hands the selection of a browser pane's list, grid or tree to the commands of the window
	/// that hosts it: the selection (the selected items, or the tree's selected node) to
	/// SelectedCommand on each change; the selected entity to DefaultCommand on a double-click on
	/// an item or Enter, and to AddCommand on Insert (an item that names no entity, such as a
	/// folder or a group's header, runs nothing). Selection is the selected items for the pane's
	/// own commands; Actions are those that the program's action source offers for the
	/// selection, found each time the pane's context menu opens.
	/// </summary>
	public static class EntitySelection
	{
		public static readonly DependencyProperty SelectedCommandProperty = DependencyProperty.RegisterAttached(
			"SelectedCommand", typeof(ICommand), typeof(EntitySelection), new PropertyMetadata(null, HandleSelectedCommandChanged));

		public static readonly DependencyProperty DefaultCommandProperty = DependencyProperty.RegisterAttached(
			"DefaultCommand", typeof(ICommand), typeof(EntitySelection), new PropertyMetadata(null, HandleGestureCommandChanged));

		public static readonly DependencyProperty AddCommandProperty = DependencyProperty.RegisterAttached(
			"AddCommand", typeof(ICommand), typeof(EntitySelection), new PropertyMetadata(null, HandleGestureCommandChanged));

		private static readonly DependencyPropertyKey SelectionPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
			"Selection", typeof(IReadOnlyList<object>), typeof(EntitySelection), new PropertyMetadata(Array.Empty<object>()));

		public static readonly DependencyProperty SelectionProperty = SelectionPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
			"Actions", typeof(IReadOnlyList<SelectionAction>), typeof(EntitySelection), new PropertyMetadata(Array.Empty<SelectionAction>()));

		public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

		public static ICommand GetSelectedCommand(DependencyObject element) => (ICommand)element.GetValue(SelectedCommandProperty);

		public static void SetSelectedCommand(DependencyObject element, ICommand value) => element.SetValue(SelectedCommandProperty, value);

		public static ICommand GetDefaultCommand(DependencyObject element) => (ICommand)element.GetValue(DefaultCommandProperty);

		public static void SetDefaultCommand(DependencyObject element, ICommand value) => element.SetValue(DefaultCommandProperty, value);

		public static ICommand GetAddCommand(DependencyObject element) => (ICommand)element.GetValue(AddCommandProperty);

		public static void SetAddCommand(DependencyObject element, ICommand value) => element.SetValue(AddCommandProperty, value);

		/// <summary>
		/// The selected items as they were at the last change of the selection (a new list each
		/// time, so that a command that takes it as parameter is asked again whether it can run).
		/// </summary>
		public static IReadOnlyList<object> GetSelection(DependencyObject element) => (IReadOnlyList<object>)element.GetValue(SelectionProperty);

		public static IReadOnlyList<SelectionAction> GetActions(DependencyObject element) => (IReadOnlyList<SelectionAction>)element.GetValue(ActionsProperty);

		/// <summary>
		/// Hooks the control's events; each handler is taken off first, so that a command that
		/// is set again (a tab's content leaves the window and comes back) hooks it once.
		/// </summary>
		private static void HandleSelectedCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is TreeView tree)
			{
				tree.SelectedItemChanged -= HandleTreeSelectionChanged;
				tree.SelectedItemChanged += HandleTreeSelectionChanged;
			}
			else if (d is Selector selector)
			{
				selector.SelectionChanged -= HandleSelectionChanged;
				selector.SelectionChanged += HandleSelectionChanged;
			}

			if (d is ItemsControl control)
			{
				control.ContextMenuOpening -= HandleContextMenuOpening;
				control.ContextMenuOpening += HandleContextMenuOpening;
			}
		}

		private static void HandleGestureCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ItemsControl control)
			{
				control.MouseDoubleClick -= HandleDoubleClick;
				control.MouseDoubleClick += HandleDoubleClick;
				control.KeyDown -= HandleKeyDown;
				control.KeyDown += HandleKeyDown;
			}
		}

		/// <summary>
		/// The selection of the control: a list's or grid's selected items, else its selected item.
		/// </summary>
		private static object? Selection(ItemsControl control) => control switch
		{
			ListBox list => list.SelectedItems,
			MultiSelector grid => grid.SelectedItems,
			TreeView tree => tree.SelectedItem,
			Selector selector => selector.SelectedItem,
			_ => null
		};

		private static object? SelectedItem(ItemsControl control) => control switch
		{
			TreeView tree => tree.SelectedItem,
			Selector selector => selector.SelectedItem,
			_ => null
		};

		private static void HandleTreeSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e) => HandOnSelection((ItemsControl)sender, e.OriginalSource);

		private static void HandleSelectionChanged(object sender, SelectionChangedEventArgs e) => HandOnSelection((ItemsControl)sender, e.OriginalSource);

		private static void HandOnSelection(ItemsControl control, object originalSource)
		{
			// The selection changes of the controls inside an item bubble up to here too.
			if (!ReferenceEquals(originalSource, control))
				return;

			var selection = Selection(control);
			control.SetValue(SelectionPropertyKey, EntityHelper.GetEntitiesAndItems(selection).Items);
			GetSelectedCommand(control)?.Execute(selection);
		}

		private static void HandleDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var control = (ItemsControl)sender;
			// Only a double-click on an item, not on the scroll bar or the space below the items.
			if (e.OriginalSource is DependencyObject source && ItemsControl.ContainerFromElement(control, source) != null)
				e.Handled |= Run(GetDefaultCommand(control), control);
		}

		private static void HandleKeyDown(object sender, KeyEventArgs e)
		{
			var control = (ItemsControl)sender;
			var command = e.Key switch
			{
				Key.Enter => GetDefaultCommand(control),
				Key.Insert => GetAddCommand(control),
				_ => null
			};
			e.Handled |= Run(command, control);
		}

		private static bool Run(ICommand? command, ItemsControl control)
		{
			if (command == null || SelectedItem(control) is not IEntityIdentifier { PrimaryName.Length: > 0 } entity || !command.CanExecute(entity))
				return false;

			command.Execute(entity);
			return true;
		}

		private static async void HandleContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			var control = (ItemsControl)sender;
			control.SetValue(ActionsPropertyKey, Array.Empty<SelectionAction>());
			if (!ServiceLocator.IsLocationProviderSet)
				return;

			var resolver = ServiceLocator.Current.GetInstance<IResolver>();
			try
			{
				var (entities, items) = EntityHelper.GetEntitiesAndItems(Selection(control));
				if (entities.Count > 0)
					control.SetValue(ActionsPropertyKey, await SelectionAction.FindAsync(resolver, new EntitySelectedPayload(entities) { Items = items }, CancellationToken.None).ConfigureAwait(true));
			}
			catch (Exception exception)
			{
				resolver.Resolve<IErrorSink>().ReportError(exception, "Unable to find the actions for the selection");
			}
		}
	}
}
