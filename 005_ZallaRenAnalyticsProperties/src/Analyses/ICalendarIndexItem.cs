using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses
{
	/// <summary>
	/// Interface used by view and calculation. Both view and the calculation need to access to the exact information.
	/// Interface must be defined in assembly that both view and calculation can access.
	/// </summary>
	public interface ICalendarIndexItem
	{
		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		int Index { get; set; }

		/// <summary>
		/// Gets or sets the ValueId.
		/// </summary>
		string ValueId { get; set; }

		/// <summary>
		/// Gets or sets the PointInTime.
		/// </summary>
		PointInTime PointInTime { get; set; }
	}
}
