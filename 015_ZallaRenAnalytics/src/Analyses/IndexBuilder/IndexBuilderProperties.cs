using System;

using ZallaRen.Analytics.Analyses.Scalar2;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
	/// <summary>
	/// The index builder properties.
	/// </summary>
	public class IndexBuilderProperties : PropertyChangedBase
	{
		#region Member Variables

		// Default property values.
		private PointInTime m_calculationRangeStart = PointInTime.Empty;
		/// <summary>
		/// Empty range bounds are stored as PointInTime.Empty, matching the empty-string Default
		/// declared on the properties.
		/// </summary>
		private PointInTime m_calculationRangeEnd = PointInTime.Empty;
		private bool m_startAtShortest;
		private bool m_endAtShortest;
		private IndexBuilderMethod m_method;
		/// <summary>
		/// Start value and cap both default to 100 here and must stay equal to the Default = 100d
		/// on their properties.
		/// </summary>
		private double m_startValue = 100;
		private double m_cap = 100;
		private bool m_includeInputSeriesAsOutput;
		private bool m_includeUnitsAsOutput;
		private bool m_includeWeightsAsOutput;
		private bool m_includeMarketCapAsOutput;
		private bool m_includeValuesAsOutput;
		private string m_indexSeriesDescription;
		/// <summary>
		/// Quarterly here must match the Default declared on RebalancingFrequency, or a fresh
		/// instance differs from its stored default.
		/// </summary>
		private SeriesCalendarFrequency m_rebalancingFrequency = SeriesCalendarFrequency.Quarterly;
		private MissingInputMode m_selectedMissingInputMode;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the IndexBuilderProperties class.
		/// </summary>
		public IndexBuilderProperties()
		{
			// Make sure the actual description changes when the underlying series description changes.
			Observe(nameof(IndexSeriesDescription), () =>
			{
				// ActualIndexSeriesDescription is computed, so it raises no event of its own;
				// without this relay bound views keep the old text.
				OnPropertyChanged(nameof(ActualIndexSeriesDescription));
			});
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// A range that in which the start of the calculation should be.
		/// </summary>
		[ManuscriptProperty("Start of calculation range", Default = "")]
		public PointInTime CalculationRangeStart
		{
			get { return m_calculationRangeStart; }

			set { UpdateProperty(ref m_calculationRangeStart, value); }
		}

		/// <summary>
		/// Gets or sets whether to start a calculation at the shortest index.
		/// </summary>
		[ManuscriptProperty("Start the calculation at the shortest index", Default = false)]
		public bool StartAtShortest
		{
			get { return m_startAtShortest; }
			set { UpdateProperty(ref m_startAtShortest, value); }
		}

		/// <summary>
		/// Gets or sets the calculation range end.
		/// </summary>
		[ManuscriptProperty("End of calculation range", Default = "")]
		public PointInTime CalculationRangeEnd
		{
			get { return m_calculationRangeEnd; }

			set { UpdateProperty(ref m_calculationRangeEnd, value); }
		}

		/// <summary>
		/// Gets or sets whether to calculate an index until the end of the shortest series.
		/// </summary>
		[ManuscriptProperty("End the calculation at the shortest index", Default = false)]
		public bool EndAtShortest
		{
			get { return m_endAtShortest; }
			set { UpdateProperty(ref m_endAtShortest, value); }
		}

		/// <summary>
		/// Gets or sets the index calculation method.
		/// </summary>
		[ManuscriptProperty("Index builder method", Default = IndexBuilderMethod.None, DirectsOtherProperties = true)]
		public IndexBuilderMethod Method
		{
			get { return m_method; }

			set
			{
				// Only a real change goes further, so setting the same method neither creates a
				// channel id nor raises events.
				if ((m_method != value))
				{
					// The field is assigned before the notifications so that handlers reading
					// DefaultIndexSeriesDescription see the new method.
					m_method = value;

					// Make sure that when the method is not none, that we have a channel id.
					if (value != IndexBuilderMethod.None && IndexChannelId == null)
					{
						// A channel id is created once and kept; switching back to None leaves it
						// in place, and an existing id is never replaced.
						IndexChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
					}

					// Update the properties depending on the method.
					OnPropertyChanged(nameof(Method));
					// The default description depends on Method (aggregate methods give
					// "Aggregate", others "Index"), so both computed descriptions are raised here.
					OnPropertyChanged(nameof(DefaultIndexSeriesDescription));
					OnPropertyChanged(nameof(ActualIndexSeriesDescription));
				}
			}
		}

		/// <summary>
		/// The method to use for handling missing series in the input.
		/// </summary>
		[ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
		public MissingInputMode SelectedMissingInputMode
		{
			get { return m_selectedMissingInputMode; }
			set { UpdateProperty(ref m_selectedMissingInputMode, value); }
		}

		/// <summary>
		/// Gets or sets the index start value.
		/// </summary>
		[ManuscriptProperty("Start value", Default = 100d)]
		public double StartValue
		{
			get { return m_startValue; }
			set { UpdateProperty(ref m_startValue, value); }
		}

		/// <summary>
		/// Gets or sets the cap.
		/// </summary>
		[ManuscriptProperty("Cap", Default = 100d)]
		public double Cap
		{
			get { return m_cap; }
			set { UpdateProperty(ref m_cap, value); }
		}

		/// <summary>
		/// Gets or sets whether to include input series as output.
		/// </summary>
		[ManuscriptProperty("Output input series", Default = false)]
		public bool IncludeInputSeriesAsOutput
		{
			get { return m_includeInputSeriesAsOutput; }
			set { UpdateProperty(ref m_includeInputSeriesAsOutput, value); }
		}

		/// <summary>
		/// Gets or sets the rebalancing frequency.
		/// </summary>
		[ManuscriptProperty("Rebalancing frequency", Default = SeriesCalendarFrequency.Quarterly)]
		public SeriesCalendarFrequency RebalancingFrequency
		{
			get { return m_rebalancingFrequency; }
			set { UpdateProperty(ref m_rebalancingFrequency, value); }
		}

		/// <summary>
		/// Gets or sets the index channel id.
		/// </summary>
		[ManuscriptProperty("Channel Id for index")]
		public string IndexChannelId { get; set; }

		/// <summary>
		/// Gets or sets whether to include weights as output.
		/// </summary>
		[ManuscriptProperty("IncludeWeightsAsOutput", Default = false)]
		public bool IncludeWeightsAsOutput
		{
			get { return m_includeWeightsAsOutput; }
			set { UpdateProperty(ref m_includeWeightsAsOutput, value); }
		}

		/// <summary>
		/// Gets or sets whether to include market cap as output.
		/// </summary>
		[ManuscriptProperty("IncludeMarketCapAsOutput", Default = false)]
		public bool IncludeMarketCapAsOutput
		{
			get { return m_includeMarketCapAsOutput; }
			set { UpdateProperty(ref m_includeMarketCapAsOutput, value); }
		}

		/// <summary>
		/// Gets or sets whether to include values as output.
		/// </summary>
		[ManuscriptProperty("IncludeValuesAsOutput", Default = false)]
		public bool IncludeValuesAsOutput
		{
			get { return m_includeValuesAsOutput; }
			set { UpdateProperty(ref m_includeValuesAsOutput, value); }
		}

		/// <summary>
		/// Gets or sets a custom description for the index series.
		/// Examples:
		/// "Global Index" -> "Global Index".
		/// "" -> Method dependent.
		/// null -> Method dependent.
		/// </summary>
		[ManuscriptProperty("IndexSeriesDescription", Default = null)]
		public string IndexSeriesDescription
		{
			get { return m_indexSeriesDescription; }
			set { UpdateProperty(ref m_indexSeriesDescription, value); }
		}

		/// <summary>
		/// Gets the default name for the index series.
		/// <seealso cref="IndexBuilderMethod"/>
		/// </summary>
		public string DefaultIndexSeriesDescription =>
					Method == IndexBuilderMethod.SumAggregate || Method == IndexBuilderMethod.AveAggregate ||
					Method == IndexBuilderMethod.WAveAggregate
						?
						"Aggregate"
						:
						"Index";

		/// <summary>
		/// Gets or sets the used index series description.
		/// If no description is set a method dependent value is returned.
		/// Setting the default description stores an empty string.
		/// <seealso cref="DefaultIndexSeriesDescription"/>
		/// </summary>
		public string ActualIndexSeriesDescription
		{
			// Null and empty both fall back to the default, e.g. "" with SumAggregate reads back
			// as "Aggregate".
			get { return string.IsNullOrEmpty(IndexSeriesDescription) ? DefaultIndexSeriesDescription : IndexSeriesDescription; }
			// Writing text equal to the current default stores an empty string, so the stored
			// value keeps following the method when it changes later.
			set { IndexSeriesDescription = value == DefaultIndexSeriesDescription ? string.Empty : value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include the units calculated in the process.
		/// </summary>
		[ManuscriptProperty("IncludeUnitsAsOutput", Default = false)]
		public bool IncludeUnitsAsOutput
		{
			get { return m_includeUnitsAsOutput; }
			set { UpdateProperty(ref m_includeUnitsAsOutput, value); }
		}

		/// <summary>
		/// Custom weight channels.
		/// </summary>
		[ManuscriptNestedProperty]
		public CustomWeightsProperties CustomWeightProperties { get; } = new CustomWeightsProperties();

		#endregion Properties
	}
}
