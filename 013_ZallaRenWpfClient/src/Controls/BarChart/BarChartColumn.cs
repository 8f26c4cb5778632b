/*
 * Defines the abstract base for bar-chart columns. It is a headered items control that carries the
 * dependency properties a chart panel uses to size and place it: header, footer and row heights,
 * margins, origins, separators and axis location. It also gathers overlap requests from its
 * descendants. The constructor puts a DesiredMarginState on the column as an inherited attached
 * property. Any descendant that sets a non-zero DesiredMargin registers with the state it
 * inherits, and the state writes the largest left and right request into the column's read-only
 * OverlapLeft and OverlapRight, which remeasure the parent when they change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Utilities;

namespace ZallaRen.WpfClient.Controls.BarChart
{
    public abstract class BarChartColumn : System.Windows.Controls.HeaderedItemsControl
    {
        /// <summary>
        /// Write key for OverlapLeft, kept private so only this class can set the value; the public
        /// OverlapLeftProperty is the read-only identifier taken from it.
        /// </summary>
        private static readonly DependencyPropertyKey OverlapLeftPropertyKey;

        public static readonly DependencyProperty OverlapLeftProperty;

        private static readonly DependencyPropertyKey OverlapRightPropertyKey;

        public static readonly DependencyProperty OverlapRightProperty;

        public static readonly DependencyProperty OriginLeftProperty;

        public static readonly DependencyProperty OriginRightProperty;

        public static readonly DependencyProperty ShowHeaderProperty;

        public static readonly DependencyProperty FooterProperty;

        public static readonly DependencyProperty FooterTemplateProperty;

        public static readonly DependencyProperty ShowFooterProperty;

        public static readonly DependencyProperty BackgroundElementsProperty;

        public static readonly DependencyProperty MarginLeftProperty;

        public static readonly DependencyProperty MarginRightProperty;

        public static readonly DependencyProperty ActualMarginLeftProperty;

        public static readonly DependencyProperty ActualMarginRightProperty;

        public static readonly DependencyProperty HideRightmostTickProperty;

        public static readonly DependencyProperty HeaderOverlapFromRightProperty;

        public static readonly DependencyProperty AllowOverlapLeftProperty;

        public static readonly DependencyProperty HasVisibleHeaderAxisProperty;

        public static readonly DependencyProperty SeparatorWidthProperty;

        public static readonly DependencyProperty SeparatorBrushProperty;

        public static readonly DependencyProperty IsLastColumnProperty;

        public static readonly DependencyProperty DesiredMarginProperty;

        /// <summary>
        /// Inherited attached property holding a column's DesiredMarginState; each descendant sees
        /// the state of the nearest ancestor that set one.
        /// </summary>
        private static readonly DependencyProperty DesiredMarginStateProperty;

        /// <summary>
        /// Non-inherited record of the state an element is actually registered with, so the element
        /// can be taken out of that registry when its inherited state changes or its margin is
        /// cleared.
        /// </summary>
        private static readonly DependencyProperty PrivateDesiredMarginStateProperty;

        public static readonly DependencyProperty BindableWidthProperty;

        public static readonly DependencyProperty AxisLocationProperty;

        public static readonly DependencyProperty IsReadOnlyProperty;

        static BarChartColumn()
        {
            // Each read-only key is registered before its public identifier is read from it on the
            // next line; both overlaps start at 0 and remeasure the parent when they change.
            OverlapLeftPropertyKey = DependencyProperty.RegisterReadOnly("OverlapLeft", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            OverlapLeftProperty = OverlapLeftPropertyKey.DependencyProperty;
            OverlapRightPropertyKey = DependencyProperty.RegisterReadOnly("OverlapRight", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            OverlapRightProperty = OverlapRightPropertyKey.DependencyProperty;
            // Origins default to NaN rather than 0, and changing one remeasures and rearranges the
            // parent.
            OriginLeftProperty = DependencyProperty.Register("OriginLeft", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange));
            OriginRightProperty = DependencyProperty.Register("OriginRight", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange));
            ShowHeaderProperty = DependencyProperty.Register("ShowHeader", typeof(bool), typeof(BarChartColumn), new FrameworkPropertyMetadata(BooleanBoxes.TrueBox));
            FooterProperty = DependencyProperty.Register("Footer", typeof(object), typeof(BarChartColumn), new FrameworkPropertyMetadata(null));
            FooterTemplateProperty = DependencyProperty.Register("FooterTemplate", typeof(DataTemplate), typeof(BarChartColumn), new FrameworkPropertyMetadata(null));
            ShowFooterProperty = DependencyProperty.Register("ShowFooter", typeof(bool), typeof(BarChartColumn), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox));
            BackgroundElementsProperty = DependencyProperty.Register("BackgroundElements", typeof(IList), typeof(BarChartColumn), new FrameworkPropertyMetadata(null));
            MarginLeftProperty = DependencyProperty.Register("MarginLeft", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            MarginRightProperty = DependencyProperty.Register("MarginRight", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            ActualMarginLeftProperty = DependencyProperty.Register("ActualMarginLeft", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(0.0));
            ActualMarginRightProperty = DependencyProperty.Register("ActualMarginRight", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(0.0));
            HideRightmostTickProperty = DependencyProperty.Register("HideRightmostTick", typeof(bool), typeof(BarChartColumn), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox));
            HeaderOverlapFromRightProperty = DependencyProperty.Register("HeaderOverlapFromRight", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata(0.0));
            AllowOverlapLeftProperty = DependencyProperty.Register("AllowOverlapLeft", typeof(bool), typeof(BarChartColumn), new FrameworkPropertyMetadata(BooleanBoxes.TrueBox));
            HasVisibleHeaderAxisProperty = DependencyProperty.Register("HasVisibleHeaderAxis", typeof(bool), typeof(BarChartColumn), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            // Changing SeparatorWidth rearranges this column and remeasures its parent.
            SeparatorWidthProperty = DependencyProperty.Register("SeparatorWidth", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            SeparatorBrushProperty = DependencyProperty.Register("SeparatorBrush", typeof(System.Windows.Media.Brush), typeof(BarChartColumn), new FrameworkPropertyMetadata(System.Windows.Media.Brushes.Black));
            IsLastColumnProperty = DependencyProperty.Register("IsLastColumn", typeof(bool), typeof(BarChartColumn), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox));
            // The default Thickness, all zero, means no request; every change is handled per
            // element in HandleDesiredMarginPropertyChanged.
            DesiredMarginProperty = DependencyProperty.RegisterAttached("DesiredMargin", typeof(Thickness), typeof(BarChartColumn), new FrameworkPropertyMetadata(default(Thickness), HandleDesiredMarginPropertyChanged));
            // Inherits makes the value flow down the element tree, and the change callback runs on
            // each descendant that picks up a new inherited value, which is how an element moves
            // from one column's registry to another's.
            DesiredMarginStateProperty = DependencyProperty.RegisterAttached("DesiredMarginState", typeof(DesiredMarginState), typeof(BarChartColumn), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, HandleDesiredMarginStatePropertyChanged));
            PrivateDesiredMarginStateProperty = DependencyProperty.RegisterAttached("PrivateDesiredMarginState", typeof(DesiredMarginState), typeof(BarChartColumn), new FrameworkPropertyMetadata(null));
            // BindableWidth stays 0 until the first render size change writes the real width.
            BindableWidthProperty = DependencyProperty.Register("BindableWidth", typeof(double), typeof(BarChartColumn), new FrameworkPropertyMetadata((double)0));
            AxisLocationProperty = DependencyProperty.Register("AxisLocation", typeof(AxisLocation?), typeof(BarChartColumn), new FrameworkPropertyMetadata(null, OnAxisLocationChanged));
            // This is the same identifier as ChartElementSelector.IsReadOnlyProperty, so both
            // names refer to one property; the AddOwner call below registers this type as an owner
            // of it.
            IsReadOnlyProperty = ChartElementSelector.IsReadOnlyProperty;

            // Columns report PanelPosition.Column for the panel's Position property unless it is
            // set otherwise.
            BarChartPanel.PositionProperty.OverrideMetadata(typeof(BarChartColumn), new FrameworkPropertyMetadata(PanelPosition.Column));
            ChartElementSelector.IsReadOnlyProperty.AddOwner(typeof(BarChartColumn));

            // The default style is looked up under the BarChartColumn type key, so derived columns
            // use it unless they override the key again.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BarChartColumn), new
                FrameworkPropertyMetadata(typeof(BarChartColumn)));
        }

        protected BarChartColumn()
        {
            // Each column gets its own state object. Because the property inherits, this column's
            // descendants register here, while a nested column that sets its own state captures
            // its own subtree.
            SetDesiredMarginState(this, new DesiredMarginState(this));

            // A fresh collection for each instance; the registered default is null, so without
            // this BackgroundElements would be null.
            BackgroundElements = new ObservableCollection<object>();
        }

        /// <summary>
        /// Header, footer and row heights live as BarChartPanel attached properties on this column;
        /// these wrappers only read and write them.
        /// </summary>
        public double DesiredHeaderHeight
        {
            get => BarChartPanel.GetDesiredHeaderHeight(this);
            set => BarChartPanel.SetDesiredHeaderHeight(this, value);
        }

        public double DesiredFooterHeight
        {
            get => BarChartPanel.GetDesiredFooterHeight(this);
            set => BarChartPanel.SetDesiredFooterHeight(this, value);
        }

        public double DesiredRowHeight
        {
            get => BarChartPanel.GetDesiredRowHeight(this);
            set => BarChartPanel.SetDesiredRowHeight(this, value);
        }

        /// <summary>
        /// Largest DesiredMargin.Left among registered descendants; within this class only
        /// DesiredMarginState.UpdateOverlap writes it.
        /// </summary>
        public double OverlapLeft
        {
            get => (double)GetValue(OverlapLeftProperty);
            private set => SetValue(OverlapLeftPropertyKey, value);
        }

        public double OverlapRight
        {
            get => (double)GetValue(OverlapRightProperty);
            private set => SetValue(OverlapRightPropertyKey, value);
        }

        public double OriginLeft
        {
            get => (double)GetValue(OriginLeftProperty);
            set => SetValue(OriginLeftProperty, value);
        }

        public double OriginRight
        {
            get => (double)GetValue(OriginRightProperty);
            set => SetValue(OriginRightProperty, value);
        }

        /// <summary>
        /// The Actual values are read from BarChartPanel attached properties and have no setter
        /// here.
        /// </summary>
        public double ActualHeaderHeight => BarChartPanel.GetActualHeaderHeight(this);

        public double ActualFooterHeight => BarChartPanel.GetActualFooterHeight(this);

        public double ActualRowHeight => BarChartPanel.GetActualRowHeight(this);

        public RowData[] ActualRowData => BarChartPanel.GetActualRowData(this);

        public bool ShowHeader
        {
            get => (bool) GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, BooleanBoxes.Box(value));
        }

        public object Footer
        {
            get => GetValue(FooterProperty);
            set => SetValue(FooterProperty, value);
        }

        public DataTemplate FooterTemplate
        {
            get => (DataTemplate)GetValue(FooterTemplateProperty);
            set => SetValue(FooterTemplateProperty, value);
        }

        public bool ShowFooter
        {
            get => (bool) GetValue(ShowFooterProperty);
            set => SetValue(ShowFooterProperty, BooleanBoxes.Box(value));
        }

        /// <summary>
        /// The setter is private: the constructor creates the list, and callers add to it rather
        /// than replace it.
        /// </summary>
        public IList BackgroundElements
        {
            get => (IList)GetValue(BackgroundElementsProperty);
            private set => SetValue(BackgroundElementsProperty, value);
        }

        public double MarginLeft
        {
            get => (double)GetValue(MarginLeftProperty);
            set => SetValue(MarginLeftProperty, value);
        }

        public double MarginRight
        {
            get => (double)GetValue(MarginRightProperty);
            set => SetValue(MarginRightProperty, value);
        }

        public double ActualMarginLeft
        {
            get => (double)GetValue(ActualMarginLeftProperty);
            set => SetValue(ActualMarginLeftProperty, value);
        }

        public double ActualMarginRight
        {
            get => (double)GetValue(ActualMarginRightProperty);
            set => SetValue(ActualMarginRightProperty, value);
        }

        public bool HideRightmostTick
        {
            get => (bool)GetValue(HideRightmostTickProperty);
            set => SetValue(HideRightmostTickProperty, BooleanBoxes.Box(value));
        }

        public double HeaderOverlapFromRight
        {
            get => (double)GetValue(HeaderOverlapFromRightProperty);
            set => SetValue(HeaderOverlapFromRightProperty, value);
        }

        public bool AllowOverlapLeft
        {
            get => (bool) GetValue(AllowOverlapLeftProperty);
            set => SetValue(AllowOverlapLeftProperty, value);
        }

        public bool HasVisibleHeaderAxis
        {
            get => (bool) GetValue(HasVisibleHeaderAxisProperty);
            set => SetValue(HasVisibleHeaderAxisProperty, BooleanBoxes.Box(value));
        }

        public double SeparatorWidth
        {
            get => (double)GetValue(SeparatorWidthProperty);
            set => SetValue(SeparatorWidthProperty, value);
        }

        public System.Windows.Media.Brush SeparatorBrush
        {
            get => (System.Windows.Media.Brush) GetValue(SeparatorBrushProperty);
            set => SetValue(SeparatorBrushProperty, value);
        }

        /// <summary>
        /// SetCurrentValue changes the value without replacing a binding or style setter that
        /// supplies it, unlike the other setters here, which use SetValue.
        /// </summary>
        public bool IsLastColumn
        {
            get => (bool) GetValue(IsLastColumnProperty);
            set => SetCurrentValue(IsLastColumnProperty, BooleanBoxes.Box(value));
        }

        public static void SetDesiredMargin(DependencyObject element, Thickness value)
        {
            element.SetValue(DesiredMarginProperty, value);
        }

        public static Thickness GetDesiredMargin(DependencyObject element)
        {
            return (Thickness)element.GetValue(DesiredMarginProperty);
        }

        /// <summary>
        /// Keeps an element's registration in step with its own DesiredMargin, and needs a
        /// UIElement because of the direct cast. When the element inherits a state, it records that
        /// state as its private one. It then leaves the registry if the new margin is all zero and
        /// joins otherwise, and either way the column's overlap is recomputed. Example: setting
        /// (4,0,10,0) and then the default Thickness adds and then removes the element, so with no
        /// other members both overlaps go back to 0.
        /// </summary>
        private static void HandleDesiredMarginPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;

            DesiredMarginState state = GetDesiredMarginState(element);
            if(state != null)
            {
                SetPrivateDesiredMarginState(element, state);
                if((Thickness)e.NewValue == default(Thickness))
                {
                    state.RemoveMember(element);
                }
                else
                {
                    state.EnsureMember(element);
                }
            }
            else
            {
                // No column supplies a state above this element, so the private record is cleared.
                SetPrivateDesiredMarginState(element, null);
            }
        }

        /// <summary>
        /// Runs when an element's inherited state changes, for example after it is moved under
        /// another column; objects that are not UIElements are ignored.
        /// </summary>
        private static void HandleDesiredMarginStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            if(element == null)
            {
                return;
            }

            // The private record is the state the element is actually registered in. After a move
            // it differs from the new inherited value, so the element is first removed from the
            // old column's registry, which lowers that column's overlap if this element held the
            // maximum.
            DesiredMarginState state = GetPrivateDesiredMarginState(element);
            DesiredMarginState newState = (DesiredMarginState)e.NewValue;
            if(state != null &&
               state != newState)
            {
                state.RemoveMember(element);
                SetPrivateDesiredMarginState(element, null);
            }

            // Only elements with a non-zero DesiredMargin join the new state. The column itself
            // also passes through here when its constructor sets the state, and it joins its own
            // registry only if its own DesiredMargin is non-zero.
            if(newState != null &&
               GetDesiredMargin(element) != default(Thickness))
            {
                SetPrivateDesiredMarginState(element, newState);
                newState.EnsureMember(element);
            }
        }

        /// <summary>
        /// Private, so in this class only the constructor assigns a state.
        /// </summary>
        private static void SetDesiredMarginState(DependencyObject element, DesiredMarginState value)
        {
            element.SetValue(DesiredMarginStateProperty, value);
        }

        private static DesiredMarginState GetDesiredMarginState(DependencyObject element)
        {
            return (DesiredMarginState)element.GetValue(DesiredMarginStateProperty);
        }

        private static void SetPrivateDesiredMarginState(UIElement element, DesiredMarginState value)
        {
            element.SetValue(PrivateDesiredMarginStateProperty, value);
        }

        private static DesiredMarginState GetPrivateDesiredMarginState(UIElement element)
        {
            return (DesiredMarginState)element.GetValue(PrivateDesiredMarginStateProperty);
        }

        public double BindableWidth
        {
            get => (double)GetValue(BindableWidthProperty);
            set => SetValue(BindableWidthProperty, value);
        }

        public AxisLocation? AxisLocation
        {
            get => (AxisLocation?)GetValue(AxisLocationProperty);
            set => SetValue(AxisLocationProperty, value);
        }

        /// <summary>
        /// Static callback that forwards to the instance hook; the as-cast makes it do nothing for
        /// an object that is not a column.
        /// </summary>
        private static void OnAxisLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BarChartColumn)?.OnAxisLocationChanged();
        }

        /// <summary>
        /// Empty hook for derived columns, called after each AxisLocation change, including a
        /// change to null, since the property is nullable.
        /// </summary>
        protected virtual void OnAxisLocationChanged()
        {
        }

        /// <summary>
        /// Read-only view of the shared IsReadOnly property; this class only reads it.
        /// </summary>
        public bool IsReadOnly => (bool)GetValue(ChartElementSelector.IsReadOnlyProperty);

        /// <summary>
        /// Per-column registry of the descendants that asked for extra margin, plus the code that
        /// turns their requests into the column's overlaps.
        /// </summary>
        private sealed class DesiredMarginState
        {
            private readonly BarChartColumn m_barChartColumn;
            /// <summary>
            /// Because this is a HashSet, registering the same element twice keeps one entry and
            /// removing an absent element does nothing, but each add or remove still recomputes the
            /// overlaps.
            /// </summary>
            private readonly HashSet<UIElement> m_registry = new HashSet<UIElement>();

            public DesiredMarginState(BarChartColumn barChartColumn)
            {
                m_barChartColumn = barChartColumn;
            }

            public void EnsureMember(UIElement element)
            {
                m_registry.Add(element);
                UpdateOverlap();
            }

            public void RemoveMember(UIElement element)
            {
                m_registry.Remove(element);
                UpdateOverlap();
            }

            /// <summary>
            /// Takes the largest value per side over all members, starting from zero. Example:
            /// members (left 4, top 0, right 10, bottom 0) and (8, 2, 3, 0) give (8, 2, 10, 0). A
            /// negative side never brings the result below 0, and an empty registry yields all
            /// zeros.
            /// </summary>
            private Thickness CalculateDesiredMargin()
            {
                Thickness result = new Thickness();

                foreach(UIElement element in m_registry)
                {
                    Thickness elementMargin = GetDesiredMargin(element);

                    result.Left = Math.Max(result.Left, elementMargin.Left);
                    result.Right = Math.Max(result.Right, elementMargin.Right);
                    result.Top = Math.Max(result.Top, elementMargin.Top);
                    result.Bottom = Math.Max(result.Bottom, elementMargin.Bottom);
                }

                return result;
            }

            /// <summary>
            /// Only Left and Right are used; Top and Bottom are computed but not written anywhere
            /// here. Setting the overlaps triggers a parent measure through their metadata.
            /// </summary>
            private void UpdateOverlap()
            {
                Thickness desiredMargin = CalculateDesiredMargin();

                m_barChartColumn.OverlapLeft = desiredMargin.Left;
                m_barChartColumn.OverlapRight = desiredMargin.Right;
            }
        }

        /// <summary>
        /// Copies the rendered width into BindableWidth after each size change so other elements
        /// can bind to the laid-out width; a value set from outside is replaced at the next size
        /// change.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            SetValue(BindableWidthProperty, sizeInfo.NewSize.Width);
        }

        /// <summary>
        /// Empty hook for derived columns; nothing in this class calls it.
        /// </summary>
        public virtual void PrepareMeasure()
        {
        }
    }
}
