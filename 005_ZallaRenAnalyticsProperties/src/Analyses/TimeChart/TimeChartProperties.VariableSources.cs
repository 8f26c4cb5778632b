using System.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public partial class TimeChartProperties
        : VariableProperties, IPaneProperties, INotifyPropertyChanged, IChartPresentationSize, IChartPresentation
    {
        /// <summary>
        /// Gets or sets the source for the <see cref="LineGraphGroupReversedZOrder"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(LineGraphGroupReversedZOrder)
        })]
        public string LineGraphGroupReversedZOrderSource
        {
            // Each Source property holds the name of the variable source bound to the setting
            // named in its VariableTargets. Because the target is written with nameof, renaming
            // the target property without updating it is a compile error rather than a stale
            // string.
            get => m_lineGraphGroupReversedZOrderSource;
            // SetProperty stores the value and raises the change notification that editors refresh
            // on. Assigning the backing field directly would change the binding without refreshing
            // them. Null and empty names are stored as given, since nothing here checks them.
            set => SetProperty(ref m_lineGraphGroupReversedZOrderSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="GraphGroupsReversedZOrder"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(GraphGroupsReversedZOrder)
        })]
        public string GraphGroupsReversedZOrderSource
        {
            get => m_graphGroupsReversedZOrderSource;
            set => SetProperty(ref m_graphGroupsReversedZOrderSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="PaneIndex"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(PaneIndex)
        })]
        public string PaneIndexSource
        {
            get => m_paneIndexSource;
            set => SetProperty(ref m_paneIndexSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="PaneHeight"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(PaneHeight)
        })]
        public string PaneHeightSource
        {
            get => m_paneHeightSource;
            set => SetProperty(ref m_paneHeightSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="Background"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(Background)
        })]
        public string BackgroundSource
        {
            get => m_backgroundSource;
            set => SetProperty(ref m_backgroundSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="BorderColor"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(BorderColor)
        })]
        public string BorderColorSource
        {
            get => m_borderColorSource;
            set => SetProperty(ref m_borderColorSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultFontFamily"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultFontFamily)
        })]
        public string DefaultFontFamilySource
        {
            get => m_defaultFontFamilySource;
            set => SetProperty(ref m_defaultFontFamilySource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultGraphMargin"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultGraphMargin)
        })]
        public string DefaultGraphMarginSource
        {
            get => m_defaultGraphMarginSource;
            set => SetProperty(ref m_defaultGraphMarginSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultGroupMargin"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultGroupMargin)
        })]
        public string DefaultGroupMarginSource
        {
            get => m_defaultGroupMarginSource;
            set => SetProperty(ref m_defaultGroupMarginSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="BorderWidth"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(BorderWidth)
        })]
        public string BorderWidthSource
        {
            get => m_borderWidthSource;
            set => SetProperty(ref m_borderWidthSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="BorderRounding"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(BorderRounding)
        })]
        public string BorderRoundingSource
        {
            get => m_borderRoundingSource;
            set => SetProperty(ref m_borderRoundingSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="BorderPadding"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(BorderPadding)
        })]
        public string BorderPaddingSource
        {
            get => m_borderPaddingSource;
            set => SetProperty(ref m_borderPaddingSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="ChartInkData"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(ChartInkData)
        })]
        public string ChartInkDataSource
        {
            get => m_chartInkDataSource;
            set => SetProperty(ref m_chartInkDataSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultObservationLabelText"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultObservationLabelText)
        })]
        public string DefaultObservationLabelTextSource
        {
            get => m_defaultObservationLabelTextSource;
            set => SetProperty(ref m_defaultObservationLabelTextSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultAxisValueLabelText"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultAxisValueLabelText)
        })]
        public string DefaultAxisValueLabelTextSource
        {
            get => m_defaultAxisValueLabelTextSource;
            set => SetProperty(ref m_defaultAxisValueLabelTextSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultHorizontalAxisValueLabelText"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultHorizontalAxisValueLabelText)
        })]
        public string DefaultHorizontalAxisValueLabelTextSource
        {
            get => m_defaultHorizontalAxisValueLabelTextSource;
            set => SetProperty(ref m_defaultHorizontalAxisValueLabelTextSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="LocaleName"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(LocaleName)
        })]
        public string LocaleNameSource
        {
            get => m_localeNameSource;
            set => SetProperty(ref m_localeNameSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="RightAxisDesignator"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(RightAxisDesignator)
        })]
        public string RightAxisDesignatorSource
        {
            get => m_rightAxisDesignatorSource;
            set => SetProperty(ref m_rightAxisDesignatorSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="LeftAxisDesignator"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(LeftAxisDesignator)
        })]
        public string LeftAxisDesignatorSource
        {
            get => m_leftAxisDesignatorSource;
            set => SetProperty(ref m_leftAxisDesignatorSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="ThousandSeparator"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(ThousandSeparator)
        })]
        public string ThousandSeparatorSource
        {
            get => m_thousandSeparatorSource;
            set => SetProperty(ref m_thousandSeparatorSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="PaneMargin"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(PaneMargin)
        })]
        public string PaneMarginSource
        {
            get => m_paneMarginSource;
            set => SetProperty(ref m_paneMarginSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="IncludeSeriesAutomatically"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(IncludeSeriesAutomatically)
        })]
        public string IncludeSeriesAutomaticallySource
        {
            get => m_includeSeriesAutomaticallySource;
            set => SetProperty(ref m_includeSeriesAutomaticallySource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultLegendText"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultLegendText)
        })]
        public string DefaultLegendTextSource
        {
            get => m_defaultLegendTextSource;
            set => SetProperty(ref m_defaultLegendTextSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultAxisValueLabelsIsEnabled"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultAxisValueLabelsIsEnabled)
        })]
        public string DefaultAxisValueLabelsIsEnabledSource
        {
            get => m_defaultAxisValueLabelsIsEnabledSource;
            set => SetProperty(ref m_defaultAxisValueLabelsIsEnabledSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultHorizontalAxisValueLabelsIsEnabled"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultHorizontalAxisValueLabelsIsEnabled)
        })]
        public string DefaultHorizontalAxisValueLabelsIsEnabledSource
        {
            get => m_defaultHorizontalAxisValueLabelsIsEnabledSource;
            set => SetProperty(ref m_defaultHorizontalAxisValueLabelsIsEnabledSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DefaultAxisAnnotationLabelsIsEnabled"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DefaultAxisAnnotationLabelsIsEnabled)
        })]
        public string DefaultAxisAnnotationLabelsIsEnabledSource
        {
            get => m_defaultAxisAnnotationLabelsIsEnabledSource;
            set => SetProperty(ref m_defaultAxisAnnotationLabelsIsEnabledSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="DataLanguage"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(DataLanguage)
        })]
        public string DataLanguageSource
        {
            get => m_dataLanguageSource;
            set => SetProperty(ref m_dataLanguageSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="AnimateState"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(AnimateState)
        })]
        public string AnimateStateSource
        {
            get => m_animateStateSource;
            set => SetProperty(ref m_animateStateSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="AnimationDelay"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(AnimationDelay)
        })]
        public string AnimationDelaySource
        {
            get => m_animationDelaySource;
            set => SetProperty(ref m_animationDelaySource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="AnimationDuration"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(AnimationDuration)
        })]
        public string AnimationDurationSource
        {
            get => m_animationDurationSource;
            set => SetProperty(ref m_animationDurationSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="ShowValuesOnHover"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(ShowValuesOnHover)
        })]
        public string ShowValuesOnHoverSource
        {
            get => m_showValuesOnHoverSource;
            set => SetProperty(ref m_showValuesOnHoverSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="AnimationEndDelay"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(AnimationEndDelay)
        })]
        public string AnimationEndDelaySource
        {
            get => m_animationEndDelaySource;
            set => SetProperty(ref m_animationEndDelaySource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="MinimumIndentationLeft"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(MinimumIndentationLeft)
        })]
        public string MinimumIndentationLeftSource
        {
            get => m_minimumIndentationLeftSource;
            set => SetProperty(ref m_minimumIndentationLeftSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="MinimumIndentationRight"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(MinimumIndentationRight)
        })]
        public string MinimumIndentationRightSource
        {
            get => m_minimumIndentationRightSource;
            set => SetProperty(ref m_minimumIndentationRightSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="MinimumIndentationTop"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(MinimumIndentationTop)
        })]
        public string MinimumIndentationTopSource
        {
            get => m_minimumIndentationTopSource;
            set => SetProperty(ref m_minimumIndentationTopSource, value);
        }

        /// <summary>
        /// Gets or sets the source for the <see cref="MinimumIndentationBottom"/> variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(MinimumIndentationBottom)
        })]
        public string MinimumIndentationBottomSource
        {
            get => m_minimumIndentationBottomSource;
            set => SetProperty(ref m_minimumIndentationBottomSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source for the <see cref="P:Unit" /> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(Unit)
        })]
        public string UnitSource
        {
            get => m_unitSource;
            // Unit, PresentationSizeInUnit, IsFixedSize, ShowLabels and IsLegacyShowLabels follow
            // the same binding pattern. Only their doc comments use the P: cref form.
            set => SetProperty(ref m_unitSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source for the <see cref="P:PresentationSizeInUnit" /> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(PresentationSizeInUnit)
        })]
        public string PresentationSizeInUnitSource
        {
            get => m_presentationSizeInUnitSource;
            set => SetProperty(ref m_presentationSizeInUnitSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source for the <see cref="P:IsFixedSize" /> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(IsFixedSize)
        })]
        public string IsFixedSizeSource
        {
            get => m_isFixedSizeSource;
            set => SetProperty(ref m_isFixedSizeSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source for the <see cref="P:ShowLabels" /> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(ShowLabels)
        })]
        public string ShowLabelsSource
        {
            get => m_showLabelsSource;
            set => SetProperty(ref m_showLabelsSource, value);
        }

        /// <summary>
        /// Gets or sets the variable source for the <see cref="P:IsLegacyShowLabels" /> property.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
            nameof(IsLegacyShowLabels)
        })]
        public string IsLegacyShowLabelsSource
        {
            get => m_isLegacyShowLabelsSource;
            set => SetProperty(ref m_isLegacyShowLabelsSource, value);
        }

        /// <summary>
        /// The explicit implementation forwards to the class's own VariableLookup, so
        /// IChartPresentation callers and the class share one lookup. A set through the interface
        /// replaces the lookup for every other user of this object as well.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> IChartPresentation
            .VariableLookup
        {
            get => VariableLookup;
            set => VariableLookup = value;
        }

        #region IGridlinesProperties Implementation

        /// <summary>
        /// This is a read-only view of the time axis gridlines backed by the chart's
        /// HorizontalScale. It holds no state of its own, so several instances over the same chart
        /// always return the same objects.
        /// </summary>
        private sealed class InternalTimeAxisGridLinesProperties : IGridLinesProperties, INotifyPropertyChanged
        {
            private readonly TimeChartProperties m_chartProperties;

            public InternalTimeAxisGridLinesProperties(TimeChartProperties chartProperties)
            {
                // The chart is stored without a null check, so a null chart only surfaces on the
                // first gridline read. The adapter keeps the chart reachable for as long as the
                // adapter itself is referenced.
                m_chartProperties = chartProperties;
            }

            public MajorGridLinesProperties MajorGridLines
            {
                // This reads through on every access and does not cache. If HorizontalScale is
                // replaced, the adapter returns the new object's gridlines at once. A null
                // HorizontalScale throws NullReferenceException here, not at construction.
                get => m_chartProperties.HorizontalScale.GridLines;
                // The assigned value is dropped. To change the time axis gridlines, set them on
                // HorizontalScale itself. A caller assigning through IGridLinesProperties gets
                // neither an effect nor an error.
                set { }
            }

            public MinorGridLinesProperties MinorGridLines
            {
                // Minor gridlines are taken from the same scale as the major ones, so the pair
                // always describes a single axis.
                get => m_chartProperties.HorizontalScale.MinorGridLines;
                set { }
            }

            event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
            {
                // Handlers added here are never stored or raised, so a subscriber to this adapter
                // never hears of gridline changes and must listen on the underlying scale instead.
                // Remove is likewise empty, so unbalanced add and remove calls cannot fail.
                add { }
                remove { }
            }
        }

        /// <summary>
        /// This uses the same read-only pattern as the time axis adapter, but it is backed by
        /// HorizontalValueScale. Keep the two adapters in step when changing either one.
        /// </summary>
        private sealed class InternalValueAxisGridLinesProperties : IGridLinesProperties, INotifyPropertyChanged
        {
            private readonly TimeChartProperties m_chartProperties;

            public InternalValueAxisGridLinesProperties(TimeChartProperties chartProperties)
            {
                // The chart is stored unchecked, as in the time axis adapter, so a null chart
                // fails on the first read.
                m_chartProperties = chartProperties;
            }

            public MajorGridLinesProperties MajorGridLines
            {
                // The value axis gridlines come from HorizontalValueScale, not HorizontalScale.
                // Pointing both adapters at one scale would make them return the same gridline
                // objects.
                get => m_chartProperties.HorizontalValueScale.GridLines;
                // The value is discarded as in the time axis adapter, so writes must go through
                // HorizontalValueScale.
                set { }
            }

            public MinorGridLinesProperties MinorGridLines
            {
                // As with the major gridlines, this reads through to HorizontalValueScale on every
                // call.
                get => m_chartProperties.HorizontalValueScale.MinorGridLines;
                set { }
            }

            event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
            {
                // This adapter never raises PropertyChanged, so changes must be observed on
                // HorizontalValueScale.
                add { }
                remove { }
            }
        }

        #endregion
    }
}
