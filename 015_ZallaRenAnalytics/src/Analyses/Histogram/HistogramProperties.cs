using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Histogram
{
	/// <summary>
	/// The histogram properties.
	/// </summary>
	public class HistogramProperties : PropertyChangedBase
	{
		/// <summary>
		/// The fields start at the first enum member, while the attributes declare Density and
		/// Relative as stored defaults.
		/// </summary>
		private HistogramCalculationMethod m_calculationMethod;
		private HistogramOutputUnit m_outputUnit;

		/// <summary>
		/// The current selected calculation method.
		/// </summary>
		[ManuscriptProperty("The calculation method", Default = HistogramCalculationMethod.Density)]
		public HistogramCalculationMethod CalculationMethod
		{
			get { return m_calculationMethod; }
			set { UpdateProperty(ref m_calculationMethod, value); }
		}

		/// <summary>
		/// The current selected output unit.
		/// </summary>
		[ManuscriptProperty("The output unit", Default = HistogramOutputUnit.Relative)]
		public HistogramOutputUnit OutputUnit
		{
			get { return m_outputUnit; }
			set { UpdateProperty(ref m_outputUnit, value); }
		}

		/// <summary>
		/// Gets or sets whether the lists are output.
		/// </summary>
		[ManuscriptProperty("")]
		public bool OutputLists { get; set; }
	}
}
