/*
 * Gives a plain Control the selection behaviour used by the other selectable controls, and owns
 * the SelectedValue registration those controls attach to. Setting IsSelected raises the routed
 * Selected or Unselected event declared on ElementSelector, then swaps the selection adorner. A
 * single left or right click takes focus and reports the button to the nearest ElementSelector
 * ancestor. A double left click goes through the virtual OnEditExpression, which subclasses can
 * replace. SelectedValue is coerced to DataContext when null and coerced again whenever
 * DataContext changes.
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
    public class SelectableControl : Control
    {
        #region Constructors

        static SelectableControl()
        {
            // The one real registration of SelectedValue; other selectable controls AddOwner this
            // identifier, so they all share the name and the null default.
            SelectedValueProperty = DependencyProperty.Register(
                "SelectedValue",
                typeof(object),
                typeof(SelectableControl),
                new FrameworkPropertyMetadata(null, HandleSelectedValueChanged, CoerceSelectedValue));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectableControl),
                new FrameworkPropertyMetadata(typeof(SelectableControl)));
            // Overriding metadata attaches this type's change callback; since WPF fires it only on
            // a real change, the initial false produces no Unselected event.
            ElementSelector.IsSelectedProperty.OverrideMetadata(typeof(SelectableControl),
                new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, OnIsSelectedPropertyChanged));
        }

        public SelectableControl()
        {
            // Keeps a DataContext-derived SelectedValue current; the coercion below does the
            // actual work.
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
        /// Null means "no own value": for example, with DataContext set to item A and SelectedValue
        /// cleared, the effective value is A, while an explicit item B wins over A.
        /// </summary>
        private static object CoerceSelectedValue(DependencyObject d, object basevalue)
        {
            // If we don't have a value, return the data context value
            if (basevalue == null)
                if (d is SelectableControl control)
                    return control.DataContext;

            return basevalue;
        }

        /// <summary>
        /// Receives the old and new coerced values, so a DataContext switch under a null base value
        /// also raises SelectedValueChanged.
        /// </summary>
        private static void HandleSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SelectableControl control)
                control.OnSelectedValueChanged(new SelectedValueChangedEventArgs(e.OldValue, e.NewValue));
        }

        #endregion Properties

        #region Methods

        private void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reapplies coercion so SelectedValue follows the new DataContext; an explicitly set
            // value is kept unchanged.
            CoerceValue(SelectedValueProperty);
        }

        /// <summary>
        /// Overrides should call base, which is the only place SelectedValueChanged is raised.
        /// </summary>
        protected virtual void OnSelectedValueChanged(SelectedValueChangedEventArgs eventArgs)
        {
            SelectedValueChanged?.Invoke(this, eventArgs);
        }

        #endregion Methods

        #region Events

        public event EventHandler<SelectedValueChangedEventArgs> SelectedValueChanged;

        /// <summary>
        /// Forwards to the routed events owned by ElementSelector, so the same handlers can also be
        /// attached through AddHandler directly.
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
            // The metadata override also covers subclasses, so d is always this class or one
            // derived from it.
            var diagram = (SelectableControl)d;
            if ((bool)e.NewValue)
                diagram.OnSelected(
                    new RoutedEventArgs(ElementSelector.SelectedEvent, diagram));
            else
                diagram.OnUnselected(
                    new RoutedEventArgs(ElementSelector.UnselectedEvent, diagram));
        }

        /// <summary>
        /// Raises the routed event, then builds the adorner; skipping base in an override drops
        /// both.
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
        /// Detaching before creating means at most one adorner is held; passing false simply leaves
        /// the field null.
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
        /// A single click is marked handled before base runs so later handlers see it as consumed;
        /// the control gets focus and the selector is notified.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!e.Handled && e.ClickCount == 1)
            {
                e.Handled = true;
                HandleMouseButtonDown(MouseButton.Left);
            }

            base.OnMouseLeftButtonDown(e);

            // For a double click the edit is tried whether or not the event is already handled;
            // Handled is set only when OnEditExpression reports it ran.
            if (e.ClickCount == 2 && OnEditExpression()) e.Handled = true;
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
        /// When Focus() fails, for instance because the control is not focusable or not visible,
        /// the selector is not notified and the click selects nothing.
        /// </summary>
        private void HandleMouseButtonDown(MouseButton button)
        {
            if (Focus())
                ParentElementSelector?.NotifyElementClicked(this, button);
        }

        /// <summary>
        /// Passes SelectedValue as the command parameter and this control as the target; returns
        /// true only when the command could execute and was run.
        /// </summary>
        protected virtual bool OnEditExpression()
        {
            if (CommonCommands.EditExpression.CanExecute(SelectedValue, this))
            {
                CommonCommands.EditExpression.Execute(SelectedValue, this);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looked up from the visual parent on every call, so no selector reference is cached; a
        /// null result is skipped by the caller.
        /// </summary>
        private ElementSelector ParentElementSelector =>
            VisualTreeHelper.GetParent(this).GetVisualAncestor<ElementSelector>();

        #endregion Overrides

        #region Fields

        /// <summary>
        /// Holds the adorner created for the current selection and is null otherwise; only
        /// UpdateSelectionAdorner changes it.
        /// </summary>
        private SelectedElementAdorner m_selectedElementAdorner;

        public static readonly DependencyProperty SelectedValueProperty;

        #endregion Fields
    }
}
