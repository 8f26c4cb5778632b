/*
 * Makes a ContentControl selectable under an ElementSelector ancestor. The static constructor
 * borrows dependency properties from other types: IsSelected from ElementSelector, SelectedValue
 * from SelectableControl and CornerRadius from Border. It attaches this type's own callbacks to
 * them. A change of IsSelected raises the Selected or Unselected routed event and then adds or
 * removes the selection adorner. A single left or right click focuses the control and reports the
 * click to the nearest ElementSelector above it, while a double left click runs the EditExpression
 * command with SelectedValue as its parameter. SelectedValue falls back to DataContext while it
 * has no value of its own.
 */
#region Imports

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZallaRen.AnalyticsImplementation;
using ZallaRen.Common.Utilities;
using ZallaRen.WpfClient.ChartCommon;
using ZallaRen.WpfClient.Utilities;

#endregion

namespace ZallaRen.WpfClient.Controls
{
    public class SelectableContentControl : ContentControl, ISelectableElement
    {
        #region Constructors

        static SelectableContentControl()
        {
            // AddOwner reuses Border's identifier, so the same property can be set through either
            // type; the default here is a CornerRadius with all four corners at zero.
            CornerRadiusProperty = Border.CornerRadiusProperty
                .AddOwner(typeof(SelectableContentControl),
                    new FrameworkPropertyMetadata(new CornerRadius()));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectableContentControl),
                new FrameworkPropertyMetadata(typeof(SelectableContentControl)));
            // The override keeps a false default and adds the change callback; WPF calls it only
            // when the effective value changes, so setting false on a new control raises nothing.
            ElementSelector.IsSelectedProperty.OverrideMetadata(typeof(SelectableContentControl),
                new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, OnIsSelectedPropertyChanged));
            // AddOwner returns the very identifier registered by SelectableControl, while the new
            // metadata gives this type its own change and coerce callbacks.
            SelectedValueProperty = SelectableControl.SelectedValueProperty
                .AddOwner(typeof(SelectableContentControl),
                    new FrameworkPropertyMetadata(null, HandleSelectedValueChanged, CoerceSelectedValue));
        }

        public SelectableContentControl()
        {
            // Without this handler a SelectedValue that came from DataContext would keep pointing
            // at the old DataContext.
            DataContextChanged += HandleDataContextChanged;
        }

        #endregion Constructors

        #region Properties

        public bool IsSelected
        {
            get => (bool)GetValue(ElementSelector.IsSelectedProperty);
            set => SetValue(ElementSelector.IsSelectedProperty, BooleanBoxes.Box(value));
        }

        public bool ShowSelection
        {
            get => (bool)GetValue(ElementSelector.ShowSelectionProperty);
            set => SetValue(ElementSelector.ShowSelectionProperty, BooleanBoxes.Box(value));
        }

        public object SelectedValue
        {
            get => GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        /// <summary>
        /// A null base value becomes DataContext: with nothing set and DataContext holding item A,
        /// SelectedValue reads A; setting item B reads B; setting null again reads A. If
        /// DataContext is also null the result stays null.
        /// </summary>
        private static object CoerceSelectedValue(DependencyObject d, object basevalue)
        {
            // If we don't have a value, return the data context value
            if (basevalue == null)
                if (d is SelectableContentControl control)
                    return control.DataContext;

            return basevalue;
        }

        /// <summary>
        /// Runs after coercion, so the event reports coerced values, including changes caused only
        /// by a new DataContext.
        /// </summary>
        private static void HandleSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SelectableContentControl)?.OnSelectedValueChanged(
                new SelectedValueChangedEventArgs(e.OldValue, e.NewValue));
        }

        #region Corner Radius

        /// <summary>
        ///     A property where the corners are before clipping.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        #endregion Corner Radius

        #endregion Properties

        #region Methods

        private void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // CoerceValue reruns CoerceSelectedValue on the stored base value, which picks up the
            // new DataContext while that base value is null.
            CoerceValue(SelectedValueProperty);
        }

        /// <summary>
        /// Subclasses overriding this must call base for SelectedValueChanged subscribers to be
        /// told.
        /// </summary>
        protected virtual void OnSelectedValueChanged(SelectedValueChangedEventArgs eventArgs)
        {
            SelectedValueChanged?.Invoke(this, eventArgs);
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// A plain CLR event, raised on this instance only and not routed through the tree.
        /// </summary>
        public event EventHandler<SelectedValueChangedEventArgs> SelectedValueChanged;

        /// <summary>
        /// Adding a handler here is the same as calling AddHandler with
        /// ElementSelector.SelectedEvent on this control; Unselected below works the same way.
        /// </summary>
        public event RoutedEventHandler Selected
        {
            add => AddHandler(ElementSelector.SelectedEvent, value);
            remove => RemoveHandler(ElementSelector.SelectedEvent, value);
        }

        public event RoutedEventHandler Unselected
        {
            add => AddHandler(ElementSelector.UnselectedEvent, value);
            remove => RemoveHandler(ElementSelector.UnselectedEvent, value);
        }

        private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback comes from this type's metadata override, which also applies to
            // subclasses, so the cast holds for them too.
            var diagram = (SelectableContentControl)d;
            if ((bool)e.NewValue)
                diagram.OnSelected(
                    new RoutedEventArgs(ElementSelector.SelectedEvent, diagram));
            else
                diagram.OnUnselected(
                    new RoutedEventArgs(ElementSelector.UnselectedEvent, diagram));
        }

        /// <summary>
        /// The routed event is raised before the adorner is created; an override that skips base
        /// loses both steps.
        /// </summary>
        protected virtual void OnSelected(RoutedEventArgs e)
        {
            HandleIsSelectedChanged(e);
            UpdateSelectionAdorner(true);
        }

        protected virtual void OnUnselected(RoutedEventArgs e)
        {
            HandleIsSelectedChanged(e);
            UpdateSelectionAdorner(false);
        }

        private void HandleIsSelectedChanged(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        #endregion Events

        #region Selected Element Adorner

        /// <summary>
        /// Any existing adorner is detached first, so at most one is held, and selecting twice in a
        /// row replaces it rather than stacking a second one.
        /// </summary>
        protected virtual void UpdateSelectionAdorner(bool isSelected)
        {
            if (m_selectedElementAdorner != null)
            {
                m_selectedElementAdorner.Detach();
                m_selectedElementAdorner = null;
            }

            if (isSelected)
                m_selectedElementAdorner = new SelectedElementAdorner(this);
        }

        #endregion Selected Element Adorner

        #region Overrides

        /// <summary>
        /// A single click is marked handled before base runs and becomes focus plus a selector
        /// notification. On a double click that branch is skipped, and the edit runs only if
        /// nothing, base included, has marked the event handled and the command can execute with
        /// SelectedValue.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!e.Handled && e.ClickCount == 1)
            {
                e.Handled = true;
                HandleMouseButtonDown(MouseButton.Left);
            }

            base.OnMouseLeftButtonDown(e);

            if (!e.Handled && e.ClickCount == 2 && CommonCommands.EditExpression.CanExecute(SelectedValue, this))
            {
                CommonCommands.EditExpression.Execute(SelectedValue, this);
                e.Handled = true;
            }
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if (!e.Handled && e.ClickCount == 1)
            {
                e.Handled = true;
                HandleMouseButtonDown(MouseButton.Right);
            }

            base.OnMouseRightButtonDown(e);
        }

        /// <summary>
        /// Focus() returns false when the control cannot take keyboard focus, for example when
        /// Focusable is false, and then the selector never learns of the click.
        /// </summary>
        private void HandleMouseButtonDown(MouseButton button)
        {
            if (Focus())
                ParentElementSelector?.NotifyElementClicked(this, button);
        }

        /// <summary>
        /// The search starts at the visual parent and is redone on each access; when no selector is
        /// found, the caller's ?. drops the notification.
        /// </summary>
        private ElementSelector ParentElementSelector =>
            VisualTreeHelper.GetParent(this).GetVisualAncestor<ElementSelector>();

        #endregion Overrides

        #region Fields

        /// <summary>
        /// Set and cleared only by UpdateSelectionAdorner; holds the adorner for the current
        /// selection, otherwise null.
        /// </summary>
        private SelectedElementAdorner m_selectedElementAdorner;

        /// <summary>
        /// Assigned in the static constructor from SelectableControl's registration, so first use
        /// of this type also runs SelectableControl's static constructor.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty;

        /// <summary>
        ///     Identifies the <see cref="CornerRadius" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty;

        #endregion Fields
    }
}
