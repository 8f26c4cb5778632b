using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Detrend
{
	/// <summary>
	/// Detrend channel properties.
	/// </summary>
	public class DetrendChannelProperties : ListChannelBase
	{
		private DisplayMethod m_displayMethod;
		private PointInTime m_end = PointInTime.Empty;
		private PointInTime m_start = PointInTime.Empty;
		private DetrendCalculationMethod m_calculationMethod;

		/// <summary>
		/// Gets or sets the statistical calculation method.
		/// </summary>
		[ManuscriptProperty("Statistics calculation method", Default = DetrendCalculationMethod.None, DirectsOtherProperties = true)]
		public DetrendCalculationMethod CalculationMethod
		{
			// Both method properties are marked as directing other properties, so changing them
			// can change which other settings apply.
			get { return m_calculationMethod; }
			set { UpdateProperty(ref m_calculationMethod, value); }
		}

		/// <summary>
		/// Gets or sets the display method.
		/// </summary>
		[ManuscriptProperty("Statistics display method", Default = DisplayMethod.RemovedAdditive, DirectsOtherProperties = true)]
		public DisplayMethod DisplayMethod
		{
			get { return m_displayMethod; }
			// RemovedAdditive is declared as stored default but the field starts at the first enum
			// member.
			set { UpdateProperty(ref m_displayMethod, value); }
		}

		/// <summary>
		/// The start of the statistical method.
		/// </summary>
		[ManuscriptProperty("The start point for the statistical method")]
		public PointInTime Start
		{
			// Start and End declare no Default and start as PointInTime.Empty.
			get { return m_start; }
			set { UpdateProperty(ref m_start, value); }
		}

		/// <summary>
		/// The end of the statistical method.
		/// </summary>
		[ManuscriptProperty("The end point for the statistical method")]
		public PointInTime End
		{
			get { return m_end; }
			set { UpdateProperty(ref m_end, value); }
		}
	}
}
