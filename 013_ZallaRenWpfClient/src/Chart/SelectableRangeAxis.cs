/*
 * An abstract chart axis that builds on DisplayAxis with range-marking state, tick placement,
 * label and tick pooling, and a selection adorner. The marking properties are read-only dependency
 * properties that only derived classes can change, through protected setters. Several public
 * properties (TickMode, GraphAreaBorder, ShowLabels, DisablePixelMargin) invalidate the axis when
 * changed, so it is laid out again. The constructor creates three object pools for derived classes
 * to take labels and major and minor tick lines from. Focus selects the axis, selection attaches
 * an adorner, and CalculateTickOffset turns tick length, border and side into a drawing offset.
 */
namespace ZallaRen.WpfClient.Chart
{
    using ZallaRen.Common.Enums;
    using ZallaRen.Common.Utilities;
    using ZallaRen.WpfClient.Controls;
    using ZallaRen.WpfClient.Controls.Chart;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    public abstract class SelectableRangeAxis : DisplayAxis
    {
        /// <summary>
        /// Registered read-only, so only code holding the key can set it; that is why the CLR
        /// setter below is protected and outside callers can only read or bind to the value.
        /// </summary>
        static readonly DependencyPropertyKey IsMarkingRangePropertyKey = DependencyProperty.RegisterReadOnly("IsMarkingRange", typeof(bool), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox));
        public static readonly DependencyProperty IsMarkingRangeProperty = IsMarkingRangePropertyKey.DependencyProperty;

        static readonly DependencyPropertyKey MarkingWidthPropertyKey = DependencyProperty.RegisterReadOnly("MarkingWidth", typeof(double), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(0d));
        public static readonly DependencyProperty MarkingWidthProperty = MarkingWidthPropertyKey.DependencyProperty;

        static readonly DependencyPropertyKey MarkingLeftPropertyKey = DependencyProperty.RegisterReadOnly("MarkingLeft", typeof(double), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(0d));
        public static readonly DependencyProperty MarkingLeftProperty = MarkingLeftPropertyKey.DependencyProperty;

        /// <summary>
        /// Defaults to Outside, for which CalculateTickOffset returns zero; any change calls
        /// Invalidate through the callback.
        /// </summary>
        public static readonly DependencyProperty TickModeProperty = DependencyProperty.Register("TickMode", typeof(AxisTickMode), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(AxisTickMode.Outside, TickModePropertyChanged));

        /// <summary>
        /// Unlike TickMode, the two tick lengths have no change callback, so setting them does not
        /// invalidate the axis by itself.
        /// </summary>
        public static readonly DependencyProperty MajorTickLengthProperty = DependencyProperty.Register("MajorTickLength", typeof(double), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(5d));

        public static readonly DependencyProperty MinorTickLengthProperty = DependencyProperty.Register("MinorTickLength", typeof(double), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(2d));

        public static readonly DependencyProperty GraphAreaBorderProperty = DependencyProperty.Register("GraphAreaBorder", typeof(Thickness), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(new Thickness(), GraphAreaBorderPropertyChanged));


        public static readonly DependencyProperty ValueLabelStyleProperty = DependencyProperty.Register("ValueLabelStyle", typeof(Style), typeof(SelectableRangeAxis), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowLabelsProperty = DependencyProperty.Register("ShowLabels", typeof(bool), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(BooleanBoxes.TrueBox, new PropertyChangedCallback(ShowLabelsPropertyChanged)));
        public static readonly DependencyProperty DisablePixelMarginProperty = DependencyProperty.Register("DisablePixelMargin", typeof(bool), typeof(SelectableRangeAxis), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, DisablePixelMarginPropertyChanged));


        /// <summary>
        /// Holds the adorner while the axis is selected and is null otherwise; only
        /// UpdateSelectionAdorner replaces it.
        /// </summary>
        SelectedAxisAdorner m_selectedAxisAdorner;

        public abstract bool HasData { get; }

        public abstract double GetCoordinateOfClosestValue(double coordinate);


        protected SelectableRangeAxis()
        {
            TickPanel.KeepPrioritiesSeparate = true;
            LabelPanel.KeepPrioritiesSeparate = true;

            // The pools are built here so the get-only pool properties are set before any derived
            // code runs; each pool is given its matching factory method.
            LabelPool = new ObjectPool<TextBlock>(CreateAxisLabel);
            MajorTickMarkPool = new ObjectPool<TickLine>(CreateMajorTickMark);
            MinorTickMarkPool = new ObjectPool<TickLine>(CreateMinorTickMark);
        }

        public bool IsMarkingRange
        {
            get { return (bool)GetValue(IsMarkingRangeProperty); }
            // Stores the shared boxed boolean from BooleanBoxes instead of boxing a new value on
            // each set.
            protected set { SetValue(IsMarkingRangePropertyKey, BooleanBoxes.Box(value)); }
        }

        public double MarkingWidth
        {
            get { return (double)GetValue(MarkingWidthProperty); }
            protected set { SetValue(MarkingWidthPropertyKey, value); }
        }

        public double MarkingLeft
        {
            get { return (double)GetValue(MarkingLeftProperty); }
            protected set { SetValue(MarkingLeftPropertyKey, value); }
        }

        public AxisTickMode TickMode
        {
            get { return (AxisTickMode)GetValue(TickModeProperty); }
            set { SetValue(TickModeProperty, value); }
        }

        static void TickModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SelectableRangeAxis)d).Invalidate();
        }

        public double MajorTickLength
        {
            get { return (double)GetValue(MajorTickLengthProperty); }
            set { SetValue(MajorTickLengthProperty, value); }
        }

        public double MinorTickLength
        {
            get { return (double)GetValue(MinorTickLengthProperty); }
            set { SetValue(MinorTickLengthProperty, value); }
        }

        public Thickness GraphAreaBorder
        {
            get { return (Thickness)GetValue(GraphAreaBorderProperty); }
            set { SetValue(GraphAreaBorderProperty, value); }
        }

        static void GraphAreaBorderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SelectableRangeAxis)d).Invalidate();
        }


        public Style ValueLabelStyle
        {
            get { return GetValue(ValueLabelStyleProperty) as Style; }
            set { SetValue(ValueLabelStyleProperty, value); }
        }

        public bool ShowLabels
        {
            get { return (bool)GetValue(ShowLabelsProperty); }
            set { SetValue(ShowLabelsProperty, BooleanBoxes.Box(value)); }
        }

        static void ShowLabelsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SelectableRangeAxis)d).Invalidate();
        }

        protected ObjectPool<TickLine> MajorTickMarkPool { get; }

        protected ObjectPool<TickLine> MinorTickMarkPool { get; }

        protected ObjectPool<TextBlock> LabelPool { get; }


        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Taking keyboard focus marks the axis as selected.
            IsSelected = true;
        }

        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            // Any point inside the render bounds counts as a hit, even where nothing is drawn, so
            // clicks on empty parts of the axis still reach it; points outside return null.
            if (new Rect(RenderSize).Contains(hitTestParameters.HitPoint))
            {
                return new PointHitTestResult(this, hitTestParameters.HitPoint);
            }

            return null;
        }

        public bool DisablePixelMargin
        {
            get { return (bool)GetValue(DisablePixelMarginProperty); }
            set { SetValue(DisablePixelMarginProperty, BooleanBoxes.Box(value)); }
        }

        static void DisablePixelMarginPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SelectableRangeAxis)d).Invalidate();
        }

        /// <summary>
        /// Has no setter here; the value is read from ChartElementSelector.IsReadOnlyProperty as
        /// set on this element.
        /// </summary>
        internal bool IsReadOnly
        {
            get { return (bool)GetValue(ChartElementSelector.IsReadOnlyProperty); }
        }

        // We can currently set and ElementLayoutClip that will give us a partial axis.
        // Anything more complicated is quite some effort. For instance the LabelPanel doesn't know its dimension
        // - its size remains empty. Even if one could get correct results for a complex clip, it wouldn't be
        // very performant
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            return null;
        }

        protected override void UpdateSelectionAdorner(bool isSelected)
        {
            // The old adorner is detached before a new one is made, so at most one is attached;
            // deselecting just leaves the field null.
            if (m_selectedAxisAdorner != null)
            {
                m_selectedAxisAdorner.Detach();
                m_selectedAxisAdorner = null;
            }

            if (isSelected)
            {
                m_selectedAxisAdorner = new SelectedAxisAdorner(this);
            }
        }

        /// <summary>
        /// Returns how far ticks are shifted for the current TickMode and Location, with left and
        /// top positive and right and bottom negative.
        /// </summary>
        protected double CalculateTickOffset(double tickLength)
        {
            // Outside and None need no shift, so every location returns zero in those modes.
            if (TickMode == AxisTickMode.Outside || TickMode == AxisTickMode.None)
            {
                return 0d;
            }
            switch (Location)
            {
                case AxisLocation.Left:
                    {
                        // Example: tickLength 5 and border left 1 give 6, and CenterAround halves
                        // it to 3.
                        double offset = tickLength + GraphAreaBorder.Left;
                        if (TickMode == AxisTickMode.CenterAround)
                            offset = offset / 2d;
                        return offset;
                    }
                case AxisLocation.Top:
                    {
                        double offset = tickLength + GraphAreaBorder.Top;
                        if (TickMode == AxisTickMode.CenterAround)
                            offset = offset / 2d;
                        return offset;
                    }
                case AxisLocation.Right:
                    // Example: tickLength 5 and border right 1 give -(5 + 6 / 2) = -8 in
                    // CenterAround, and -(10 + 1) = -11 in any other mode that passed the first
                    // check.
                    if (TickMode == AxisTickMode.CenterAround)
                        return -(tickLength + (tickLength + GraphAreaBorder.Right) / 2);
                    else
                        return -(2 * tickLength + GraphAreaBorder.Right);
                case AxisLocation.Bottom:
                    if (TickMode == AxisTickMode.CenterAround)
                        return -(tickLength + (tickLength + GraphAreaBorder.Bottom) / 2);
                    else
                        return -(2 * tickLength + GraphAreaBorder.Bottom);
                // Any other location gets no shift.
                default:
                    return 0d;
            }
        }

        /// <summary>
        /// Returns false without doing anything else; derived axes can override this again.
        /// </summary>
        protected override bool OnEditExpression()
        {
            return false;
        }
    }
}
