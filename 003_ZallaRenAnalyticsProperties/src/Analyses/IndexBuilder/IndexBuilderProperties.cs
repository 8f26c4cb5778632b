/*
 * Holds the index builder settings as observable properties. Most setters use UpdateProperty with
 * the property's own name, and the ManuscriptProperty attributes supply the labels and defaults
 * that the loading code elsewhere matches by name. Method, IndexSeriesDescription and the two
 * derived description properties are linked. Changing Method can create a channel id and raises
 * notifications for both descriptions. Changing IndexSeriesDescription raises a notification for
 * ActualIndexSeriesDescription.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.IndexBuilder
{
	public partial class IndexBuilderProperties : PropertyChangedBase, IGeneratedApplyProperties<IndexBuilderProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		private bool m_startAtShortest;
		private bool m_endAtShortest;
		private IndexBuilderMethod m_method;
		private bool m_includeInputSeriesAsOutput;
		private bool m_includeUnitsAsOutput;
		private bool m_includeWeightsAsOutput;
		private bool m_includeMarketCapAsOutput;
		private bool m_includeValuesAsOutput;
		private string m_indexSeriesDescription;
		private MissingInputMode m_selectedMissingInputMode;
		/// <summary>
		/// These initial values match the attribute defaults, so a new instance already looks like
		/// a freshly loaded one with no stored values.
		/// </summary>
		private PointInTime m_calculationRangeStart = PointInTime.Empty;
		private PointInTime m_calculationRangeEnd = PointInTime.Empty;
		private double m_startValue = 100d;
		private double m_cap = 100d;
		private SeriesCalendarFrequency m_rebalancingFrequency = SeriesCalendarFrequency.Annual;

		public IndexBuilderProperties()
		{
			// ActualIndexSeriesDescription is computed and has no field of its own. Without this
			// link, a change made directly to IndexSeriesDescription would not notify listeners of
			// the displayed text.
			Observe("IndexSeriesDescription", () => OnPropertyChanged("ActualIndexSeriesDescription"));
		}

		/// <summary>
		/// The property is getter-only, so copying and loading fill this one instance in place and
		/// never replace it.
		/// </summary>
		[ManuscriptNestedProperty]
		public CustomWeightsProperties CustomWeightProperties { get; } = new CustomWeightsProperties();

		[ManuscriptProperty("Start of calculation range", Default = "")]
		public PointInTime CalculationRangeStart
		{
			get { return m_calculationRangeStart; }
			set { this.UpdateProperty(ref m_calculationRangeStart, value, "CalculationRangeStart"); }
		}

		[ManuscriptProperty("Start the calculation at the shortest index", Default = false)]
		public bool StartAtShortest
		{
			get { return m_startAtShortest; }
			set { this.UpdateProperty(ref m_startAtShortest, value, "StartAtShortest"); }
		}

		[ManuscriptProperty("End of calculation range", Default = "")]
		public PointInTime CalculationRangeEnd
		{
			get { return m_calculationRangeEnd; }
			set { this.UpdateProperty(ref m_calculationRangeEnd, value, "CalculationRangeEnd"); }
		}

		[ManuscriptProperty("End the calculation at the shortest index", Default = false)]
		public bool EndAtShortest
		{
			get { return m_endAtShortest; }
			set { this.UpdateProperty(ref m_endAtShortest, value, "EndAtShortest"); }
		}

		[ManuscriptProperty("Index builder method", Default = IndexBuilderMethod.None, DirectsOtherProperties = true)]
		public IndexBuilderMethod Method
		{
			get { return m_method; }
			set
			{
				// The equality check comes before all side effects. Assigning the current value
				// again creates no channel id and raises no notifications.
				if (m_method == value)
					return;

				m_method = value;
				// An id is created only on a change to a non-None method when no id exists yet. An
				// existing id is kept, and switching back to None does not clear it.
				if (value != IndexBuilderMethod.None && IndexChannelId == null)
				{
					IndexChannelId = Manuscript.CreateChannelId();
				}
				OnPropertyChanged("Method");
				// Both description properties depend on Method, so they are announced together
				// with it.
				OnPropertyChanged("DefaultIndexSeriesDescription");
				OnPropertyChanged("ActualIndexSeriesDescription");
			}
		}

		[ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
		public MissingInputMode SelectedMissingInputMode
		{
			get { return m_selectedMissingInputMode; }
			set { this.UpdateProperty(ref m_selectedMissingInputMode, value, "SelectedMissingInputMode"); }
		}

		[ManuscriptProperty("Start value", Default = 100d)]
		public double StartValue
		{
			get { return m_startValue; }
			set { this.UpdateProperty(ref m_startValue, value, "StartValue"); }
		}

		[ManuscriptProperty("Cap", Default = 100d)]
		public double Cap
		{
			get { return m_cap; }
			set { this.UpdateProperty(ref m_cap, value, "Cap"); }
		}

		[ManuscriptProperty("Output input series", Default = false)]
		public bool IncludeInputSeriesAsOutput
		{
			get { return m_includeInputSeriesAsOutput; }
			set { this.UpdateProperty(ref m_includeInputSeriesAsOutput, value, "IncludeInputSeriesAsOutput"); }
		}

		[ManuscriptProperty("Rebalancing frequency", Default = SeriesCalendarFrequency.Annual)]
		public SeriesCalendarFrequency RebalancingFrequency
		{
			get { return m_rebalancingFrequency; }
			set { this.UpdateProperty(ref m_rebalancingFrequency, value, "RebalancingFrequency"); }
		}

		[ManuscriptProperty("Channel Id for index")]
		public string IndexChannelId { get; set; }

		[ManuscriptProperty("IncludeWeightsAsOutput", Default = false)]
		public bool IncludeWeightsAsOutput
		{
			get { return m_includeWeightsAsOutput; }
			set { this.UpdateProperty(ref m_includeWeightsAsOutput, value, "IncludeWeightsAsOutput"); }
		}

		[ManuscriptProperty("IncludeMarketCapAsOutput", Default = false)]
		public bool IncludeMarketCapAsOutput
		{
			get { return m_includeMarketCapAsOutput; }
			set { this.UpdateProperty(ref m_includeMarketCapAsOutput, value, "IncludeMarketCapAsOutput"); }
		}

		[ManuscriptProperty("IncludeValuesAsOutput", Default = false)]
		public bool IncludeValuesAsOutput
		{
			get { return m_includeValuesAsOutput; }
			set { this.UpdateProperty(ref m_includeValuesAsOutput, value, "IncludeValuesAsOutput"); }
		}

		[ManuscriptProperty("IndexSeriesDescription", Default = null)]
		public string IndexSeriesDescription
		{
			get { return m_indexSeriesDescription; }
			set { this.UpdateProperty(ref m_indexSeriesDescription, value, "IndexSeriesDescription"); }
		}

		public string DefaultIndexSeriesDescription
		{
			get
			{
				// The choice depends on the enum's numeric value. The values 7, 8 and 9 give
				// "Aggregate", and any other value, such as 0 or 10, gives "Index".
				int method = (int)Method;
				return method >= 7 && method <= 9 ? "Aggregate" : "Index";
			}
		}

		public string ActualIndexSeriesDescription
		{
			get
			{
				if (IndexSeriesDescription.IsNullOrEmpty())
					return DefaultIndexSeriesDescription;
				return IndexSeriesDescription;
			}
			set
			{
				// Entering text equal to the current default stores an empty string, so the
				// description keeps following Method. For example, with the default "Index",
				// entering "Index" stores "". If Method later moves into 7–9, the displayed text
				// becomes "Aggregate".
				IndexSeriesDescription = value == DefaultIndexSeriesDescription ? string.Empty : value;
			}
		}

		[ManuscriptProperty("IncludeUnitsAsOutput", Default = false)]
		public bool IncludeUnitsAsOutput
		{
			get { return m_includeUnitsAsOutput; }
			set { this.UpdateProperty(ref m_includeUnitsAsOutput, value, "IncludeUnitsAsOutput"); }
		}
	}
}
