/*
 * Gives a HeaderedItemsControl the same selection behaviour as the other selectable controls. The
 * static constructor attaches this type's callbacks to ElementSelector's IsSelected and to
 * SelectableControl's SelectedValue. A change of IsSelected raises the matching routed event and
 * then replaces or removes the selection adorner. Single left or right clicks focus the control
 * and notify the nearest ElementSelector ancestor. Unhandled double left clicks run EditExpression
 * on SelectedValue, which falls back to DataContext while null.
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
    public class SelectableHeaderedItemsControl : HeaderedItemsControl, ISelectableElement
    {
        #region Constructors

        static SelectableHeaderedItemsControl()
        {
            // Points the default style key at this type, so its theme style is looked up under
            // this type rather than under HeaderedItemsControl.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectableHeaderedItemsControl),
                new FrameworkPropertyMetadata(typeof(SelectableHeaderedItemsControl)));
            // Adds the change callback with a false default; the callback fires only when the
            // value actually changes, so leaving it false raises nothing.
            ElementSelector.IsSelectedProperty.OverrideMetadata(typeof(SelectableHeaderedItemsControl),
                new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, OnIsSelectedPropertyChanged));
            // Reuses SelectableControl's identifier; the new metadata swaps in this type's change
            // and coerce callbacks.
            SelectedValueProperty = SelectableControl.SelectedValueProperty
                .AddOwner(typeof(SelectableHeaderedItemsControl),
                    new FrameworkPropertyMetadata(null, HandleSelectedValueChanged, CoerceSelectedValue));
        }

        public SelectableHeaderedItemsControl()
        {
            // Hooked per instance so a DataContext change re-coerces SelectedValue.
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
        /// While no value is set, SelectedValue reads as DataContext; e.g. DataContext A with
        /// nothing set gives A, and setting B gives B regardless of A.
        /// </summary>
        private static object CoerceSelectedValue(DependencyObject d, object basevalue)
        {
            // If we don't have a value, return the data context value
            if (basevalue == null)
                if (d is SelectableHeaderedItemsControl control)
                    return control.DataContext;

            return basevalue;
        }

        /// <summary>
        /// The event receives coerced values, so a new DataContext alone can raise it.
        /// </summary>
        private static void HandleSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SelectableHeaderedItemsControl)?.OnSelectedValueChanged(
                new SelectedValueChangedEventArgs(e.OldValue, e.NewValue));
        }

        #endregion Properties

        #region Methods

        private void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reruns coercion on the stored base value, letting a null base value pick up the new
            // DataContext.
            CoerceValue(SelectedValueProperty);
        }

        /// <summary>
        /// An override must call base, or SelectedValueChanged subscribers are never told.
        /// </summary>
        protected virtual void OnSelectedValueChanged(SelectedValueChangedEventArgs eventArgs)
        {
            SelectedValueChanged?.Invoke(this, eventArgs);
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Raised directly on this control and not routed.
        /// </summary>
        public event EventHandler<SelectedValueChangedEventArgs> SelectedValueChanged;

        /// <summary>
        /// Handlers live under ElementSelector's routed events, so they also fire when those events
        /// are raised on this control.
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
            // The metadata override applies to this class and to subclasses, so the cast holds.
            var diagram = (SelectableHeaderedItemsControl)d;
            if ((bool)e.NewValue)
                diagram.OnSelected(
                    new RoutedEventArgs(ElementSelector.SelectedEvent, diagram));
            else
                diagram.OnUnselected(
                    new RoutedEventArgs(ElementSelector.UnselectedEvent, diagram));
        }

        /// <summary>
        /// Raises Selected first, then creates the adorner for the new selection.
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
        /// Always drops the current adorner before possibly creating a new one, so at most one
        /// exists at a time.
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
        /// Single clicks are consumed here and turned into focus plus a selector notification; a
        /// double click runs EditExpression only if the event is still unhandled after base and the
        /// command can execute with SelectedValue.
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
        /// The selector is notified only when Focus() succeeds, so a control that cannot take focus
        /// is never reported as clicked.
        /// </summary>
        private void HandleMouseButtonDown(MouseButton button)
        {
            if (Focus())
                ParentElementSelector?.NotifyElementClicked(this, button);
        }

        /// <summary>
        /// Evaluated fresh on each access, starting from the visual parent; with no selector above,
        /// nothing is notified.
        /// </summary>
        private ElementSelector ParentElementSelector =>
            VisualTreeHelper.GetParent(this).GetVisualAncestor<ElementSelector>();

        #endregion Overrides

        #region Fields

        /// <summary>
        /// Non-null only while an adorner is attached by UpdateSelectionAdorner.
        /// </summary>
        private SelectedElementAdorner m_selectedElementAdorner;

        /// <summary>
        /// Set in the static constructor to the identifier AddOwner returns, which is
        /// SelectableControl.SelectedValueProperty itself.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty;

        #endregion Fields
    }
}
