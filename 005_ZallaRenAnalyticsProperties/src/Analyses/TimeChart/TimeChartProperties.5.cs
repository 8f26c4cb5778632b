namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public partial class TimeChartProperties: VariableProperties, IPaneProperties, IChartPresentationSize
	{
		#region Variable Source ==============================================

		/// <summary>
		/// Gets or sets the panel index source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "PaneIndex" }, IsSource = true)]
		public string PaneIndexSource
		{
			// The names in VariableTargets are plain strings rather than nameof, so renaming a
			// target property still compiles but leaves this source bound to the old name. The
			// same holds for every source property in this region.
			get => m_paneIndexSource;
			// SetProperty raises change notification only when the new string differs from the
			// stored one under the default equality comparer, which is ordinal for strings.
			// Assigning the same variable name again raises nothing. Null is stored as given, and
			// the name is not validated here.
			set => SetProperty(ref m_paneIndexSource, value);
		}

		/// <summary>
		/// Gets or sets the panel height source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "PaneHeight" }, IsSource = true)]
		public string PaneHeightSource
		{
			get => m_paneHeightSource;
			set => SetProperty(ref m_paneHeightSource, value);
		}

		/// <summary>
		/// Gets or sets the background gradient color source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "Background" }, IsSource = true)]
		public string BackgroundSource
		{
			get => m_backgroundSource;
			set => SetProperty(ref m_backgroundSource, value);
		}

		/// <summary>
		/// Gets or sets the border color source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "BorderColor" }, IsSource = true)]
		public string BorderColorSource
		{
			get => m_borderColorSource;
			set => SetProperty(ref m_borderColorSource, value);
		}

		/// <summary>
		/// Gets or sets the default font family source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultFontFamily" }, IsSource = true)]
		public string DefaultFontFamilySource
		{
			get => m_defaultFontFamilySource;
			set => SetProperty(ref m_defaultFontFamilySource, value);
		}

		/// <summary>
		/// Gets or sets the default graph margin source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultGraphMargin" }, IsSource = true)]
		public string DefaultGraphMarginSource
		{
			get => m_defaultGraphMarginSource;
			set => SetProperty(ref m_defaultGraphMarginSource, value);
		}

		/// <summary>
		/// Gets or sets the default group margin source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultGroupMargin" }, IsSource = true)]
		public string DefaultGroupMarginSource
		{
			get => m_defaultGroupMarginSource;
			set => SetProperty(ref m_defaultGroupMarginSource, value);
		}

		/// <summary>
		/// Gets or sets the border width source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "BorderWidth" }, IsSource = true)]
		public string BorderWidthSource
		{
			get => m_borderWidthSource;
			set => SetProperty(ref m_borderWidthSource, value);
		}

		/// <summary>
		/// Gets or sets the border rounding source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "BorderRounding" }, IsSource = true)]
		public string BorderRoundingSource
		{
			get => m_borderRoundingSource;
			set => SetProperty(ref m_borderRoundingSource, value);
		}

		/// <summary>
		/// Gets or sets the border padding source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "BorderPadding" }, IsSource = true)]
		public string BorderPaddingSource
		{
			get => m_borderPaddingSource;
			set => SetProperty(ref m_borderPaddingSource, value);
		}

		/// <summary>
		/// Gets or sets the chart ink data source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "ChartInkData" }, IsSource = true)]
		public string ChartInkDataSource
		{
			get => m_chartInkDataSource;
			set => SetProperty(ref m_chartInkDataSource, value);
		}

		/// <summary>
		/// Gets or sets the observation label text source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultObservationLabelText" }, IsSource = true)]
		public string DefaultObservationLabelTextSource
		{
			get => m_defaultObservationLabelTextSource;
			set => SetProperty(ref m_defaultObservationLabelTextSource, value);
		}

		/// <summary>
		/// Gets or sets the axis value label text source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultAxisValueLabelText" }, IsSource = true)]
		public string DefaultAxisValueLabelTextSource
		{
			get => m_defaultAxisValueLabelTextSource;
			set => SetProperty(ref m_defaultAxisValueLabelTextSource, value);
		}

		/// <summary>
		/// Gets or sets the horizontal axis value label text source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultHorizontalAxisValueLabelText" }, IsSource = true)]
		public string DefaultHorizontalAxisValueLabelTextSource
		{
			get => m_defaultHorizontalAxisValueLabelTextSource;
			set => SetProperty(ref m_defaultHorizontalAxisValueLabelTextSource, value);
		}

		/// <summary>
		/// Gets or sets the locale string source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "LocaleName" }, IsSource = true)]
		public string LocaleNameSource
		{
			// The locale name and the data language (DataLanguageSource) have separate sources.
			// Changing one raises notification only for that property.
			get => m_localeNameSource;
			set => SetProperty(ref m_localeNameSource, value);
		}

		/// <summary>
		/// Gets or sets the right axis descriptor source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "RightAxisDesignator" }, IsSource = true)]
		public string RightAxisDesignatorSource
		{
			get => m_rightAxisDesignatorSource;
			set => SetProperty(ref m_rightAxisDesignatorSource, value);
		}

		/// <summary>
		/// Gets or sets the left axis descriptor source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "LeftAxisDesignator" }, IsSource = true)]
		public string LeftAxisDesignatorSource
		{
			get => m_leftAxisDesignatorSource;
			set => SetProperty(ref m_leftAxisDesignatorSource, value);
		}

		/// <summary>
		/// Gets or sets the thousand separator source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "ThousandSeparator" }, IsSource = true)]
		public string ThousandSeparatorSource
		{
			get => m_thousandSeparatorSource;
			set => SetProperty(ref m_thousandSeparatorSource, value);
		}

		/// <summary>
		/// Gets or sets the pane margin source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "PaneMargin" }, IsSource = true)]
		public string PaneMarginSource
		{
			get => m_paneMarginSource;
			set => SetProperty(ref m_paneMarginSource, value);
		}

		/// <summary>
		/// Gets or sets the include series automatically source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "IncludeSeriesAutomatically" }, IsSource = true)]
		public string IncludeSeriesAutomaticallySource
		{
			get => m_includeSeriesAutomaticallySource;
			set => SetProperty(ref m_includeSeriesAutomaticallySource, value);
		}

		/// <summary>
		/// Gets or sets the default legend text source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultLegendText" }, IsSource = true)]
		public string DefaultLegendTextSource
		{
			get => m_defaultLegendTextSource;
			set => SetProperty(ref m_defaultLegendTextSource, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the axis value labels is enabled source variable name.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultAxisValueLabelsIsEnabled" }, IsSource = true)]
		public string DefaultAxisValueLabelsIsEnabledSource
		{
			// The value is the name of the variable that supplies the flag, not the flag itself.
			get => m_defaultAxisValueLabelsIsEnabledSource;
			set => SetProperty(ref m_defaultAxisValueLabelsIsEnabledSource, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the horizontal axis value labels is enabled source variable name.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultHorizontalAxisValueLabelsIsEnabled" }, IsSource = true)]
		public string DefaultHorizontalAxisValueLabelsIsEnabledSource
		{
			get => m_defaultHorizontalAxisValueLabelsIsEnabledSource;
			set => SetProperty(ref m_defaultHorizontalAxisValueLabelsIsEnabledSource, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the axis annotation labels is enabled source variable name.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultAxisAnnotationLabelsIsEnabled" }, IsSource = true)]
		public string DefaultAxisAnnotationLabelsIsEnabledSource
		{
			get => m_defaultAxisAnnotationLabelsIsEnabledSource;
			set => SetProperty(ref m_defaultAxisAnnotationLabelsIsEnabledSource, value);
		}

		/// <summary>
		/// Gets or sets the source data language.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "DataLanguage" }, IsSource = true)]
		public string DataLanguageSource
		{
			get => m_dataLanguageSource;
			set => SetProperty(ref m_dataLanguageSource, value);
		}

		/// <summary>
		/// Gets or sets the animation state source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "AnimateState" }, IsSource = true)]
		public string AnimateStateSource
		{
			get => m_animateStateSource;
			set => SetProperty(ref m_animateStateSource, value);
		}

		/// <summary>
		/// Gets or sets the animation delay source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "AnimationDelay" }, IsSource = true)]
		public string AnimationDelaySource
		{
			get => m_animationDelaySource;
			set => SetProperty(ref m_animationDelaySource, value);
		}

		/// <summary>
		/// Gets or sets the animation duration source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "AnimationDuration" }, IsSource = true)]
		public string AnimationDurationSource
		{
			get => m_animationDurationSource;
			set => SetProperty(ref m_animationDurationSource, value);
		}

		/// <summary>
		/// Gets or sets the show values on hover source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "ShowValuesOnHover" }, IsSource = true)]
		public string ShowValuesOnHoverSource
		{
			get => m_showValuesOnHoverSource;
			set => SetProperty(ref m_showValuesOnHoverSource, value);
		}

		/// <summary>
		/// Gets or sets the animation end delay source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "AnimationEndDelay" }, IsSource = true)]
		public string AnimationEndDelaySource
		{
			get => m_animationEndDelaySource;
			set => SetProperty(ref m_animationEndDelaySource, value);
		}

		/// <summary>
		/// Gets or sets the left minimum indentation source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "MinimumIndentationLeft" }, IsSource = true)]
		public string MinimumIndentationLeftSource
		{
			get => m_minimumIndentationLeftSource;
			set => SetProperty(ref m_minimumIndentationLeftSource, value);
		}

		/// <summary>
		/// Gets or sets the right minimum indentation source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "MinimumIndentationRight" }, IsSource = true)]
		public string MinimumIndentationRightSource
		{
			get => m_minimumIndentationRightSource;
			set => SetProperty(ref m_minimumIndentationRightSource, value);
		}

		/// <summary>
		/// Gets or sets the top minimum indentation source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "MinimumIndentationTop" }, IsSource = true)]
		public string MinimumIndentationTopSource
		{
			get => m_minimumIndentationTopSource;
			set => SetProperty(ref m_minimumIndentationTopSource, value);
		}

		/// <summary>
		/// Gets or sets the bottom minimum indentation source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "MinimumIndentationBottom" }, IsSource = true)]
		public string MinimumIndentationBottomSource
		{
			get => m_minimumIndentationBottomSource;
			set => SetProperty(ref m_minimumIndentationBottomSource, value);
		}

		/// <summary>
		/// Gets or sets the unit source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "Unit" }, IsSource = true)]
		public string UnitSource
		{
			get => m_unitSource;
			set => SetProperty(ref m_unitSource, value);
		}

		/// <summary>
		/// Gets or sets the presentation size source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "PresentationSizeInUnit" }, IsSource = true)]
		public string PresentationSizeInUnitSource
		{
			get => m_presentationSizeInUnitSource;
			set => SetProperty(ref m_presentationSizeInUnitSource, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether is has a fixed size or percent size controlled by parent source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "IsFixedSize" }, IsSource = true)]
		public string IsFixedSizeSource
		{
			get => m_isFixedSizeSource;
			set => SetProperty(ref m_isFixedSizeSource, value);
		}

		/// <summary>
		/// Gets or sets the show labels source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "ShowLabels" }, IsSource = true)]
		public string ShowLabelsSource
		{
			get => m_showLabelsSource;
			set => SetProperty(ref m_showLabelsSource, value);
		}

		/// <summary>
		/// Gets or sets the legacy chart value labels source.
		/// </summary>
		[ManuscriptProperty("Variable source", VariableTargets = new string[] { "IsLegacyShowLabels" }, IsSource = true)]
		public string IsLegacyShowLabelsSource
		{
			// ShowLabels and IsLegacyShowLabels have independent sources. Setting one leaves the
			// other unchanged.
			get => m_isLegacyShowLabelsSource;
			set => SetProperty(ref m_isLegacyShowLabelsSource, value);
		}

		#endregion

		#region IGridLinesProperties

		/// <summary>
		/// Adapter that presents the time axis grid lines of HorizontalScale through
		/// IGridLinesProperties. It keeps no grid-line state of its own. Every read goes back to
		/// the owning chart properties, so it reflects whichever scale object the chart currently
		/// holds.
		/// </summary>
		private sealed class InternalTimeAxisGridLinesProperties : IGridLinesProperties
		{
			/// <summary>
			/// Back-reference to the owning chart. It is set once in the constructor and is the
			/// only path to the grid-line objects.
			/// </summary>
			private TimeChartProperties m_chartProperties;

			/// <summary>
			/// Initializes a new instance of the <see cref="InternalTimeAxisGridLinesProperties"/> class.
			/// </summary>
			/// <param name="chartProperties">The chart properties.</param>
			public InternalTimeAxisGridLinesProperties(TimeChartProperties chartProperties)
			{
				// There is no null check here. A null chart fails with a NullReferenceException
				// only when MajorGridLines or MinorGridLines is first read.
				m_chartProperties = chartProperties;
			}

			/// <summary>
			/// Gets or sets the <see cref="MajorGridLinesProperties"/>.
			/// </summary>
			public MajorGridLinesProperties MajorGridLines
			{
				// This is read on every access rather than cached, so a replaced HorizontalScale
				// is seen at once. HorizontalScale must not be null when this getter runs.
				get => m_chartProperties.HorizontalScale.GridLines;
				// Assignment through this interface has no effect. The grid lines belong to
				// HorizontalScale, so changes are made on the returned object or on the scale
				// itself.
				set { }
			}

			/// <summary>
			/// Gets or sets the <see cref="MinorGridLinesProperties"/>.
			/// </summary>
			public MinorGridLinesProperties MinorGridLines
			{
				get => m_chartProperties.HorizontalScale.MinorGridLines;
				set { }
			}

			#region INotifyPropertyChanged

			/// <summary>
			/// Handlers added here are discarded and never raised, so this adapter itself never
			/// reports a change. Listeners must watch the grid-line objects or the chart properties
			/// instead.
			/// </summary>
			event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
			{
				add { }
				remove { }
			}

			#endregion
		}

		/// <summary>
		/// Value axis counterpart of the time axis adapter. It reads the grid lines of
		/// HorizontalValueScale instead of HorizontalScale, and otherwise follows the same rules.
		/// </summary>
		private sealed class InternalValueAxisGridLinesProperties : IGridLinesProperties
		{
			private TimeChartProperties m_chartProperties;

			/// <summary>
			/// Initializes a new instance of the <see cref="InternalValueAxisGridLinesProperties"/> class.
			/// </summary>
			/// <param name="chartProperties">The chart properties.</param>
			public InternalValueAxisGridLinesProperties(TimeChartProperties chartProperties)
			{
				// As with the time axis adapter, a null chart is not caught here but only on the
				// first grid-line read.
				m_chartProperties = chartProperties;
			}

			/// <summary>
			/// Gets or sets the <see cref="MajorGridLinesProperties"/>.
			/// </summary>
			public MajorGridLinesProperties MajorGridLines
			{
				// This is read on every access. HorizontalValueScale must not be null when this
				// getter runs.
				get => m_chartProperties.HorizontalValueScale.GridLines;
				// Assignment has no effect. Changes go through the object returned by the getter.
				set { }
			}

			/// <summary>
			/// Gets or sets the <see cref="MinorGridLinesProperties"/>.
			/// </summary>
			public MinorGridLinesProperties MinorGridLines
			{
				get => m_chartProperties.HorizontalValueScale.MinorGridLines;
				set { }
			}

			#region INotifyPropertyChanged

			/// <summary>
			/// No handler is stored, so subscribing to this adapter never yields a notification.
			/// </summary>
			event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
			{
				add { }
				remove { }
			}

			#endregion
		}

		#endregion
	}
}
