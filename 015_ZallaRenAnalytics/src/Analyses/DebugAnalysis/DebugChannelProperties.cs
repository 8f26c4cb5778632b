using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.DebugAnalysis
{
	/// <summary>
	/// Debug channel properties.
	/// </summary>
	public class DebugChannelProperties : ListChannelBase
	{
		private Series m_series;

		#region Properties

		/// <summary>
		/// Gets or sets whether this is an ordinal or an scalar.
		/// </summary>
		[PresentationProperty]
		public bool IsOrdinal { get; set; }

		/// <summary>
		/// Gets or sets an error message related to the error.
		/// </summary>
		[PresentationProperty]
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the calculation tag.
		/// </summary>
		[PresentationProperty]
		public long CalculationTag { get; set; }

		/// <summary>
		/// Gets or sets the meta attributes.
		/// </summary>
		[PresentationProperty]
		public MetaAttributeCollection MetaAttributes { get; set; }

		/// <summary>
		/// Gets or sets the series attachment.
		/// </summary>
		[PresentationProperty]
		public Series Series
		{
			// Only Series raises change notifications here; the other presentation properties are
			// plain auto-properties and raise none.
			get { return m_series; }
			set { UpdateProperty(ref m_series, value); }
		}

		#endregion
	}
}
