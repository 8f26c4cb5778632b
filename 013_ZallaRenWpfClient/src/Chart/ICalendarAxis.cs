/*
 * Describes a chart axis over integer ranges that also reports its drawn length and active
 * calendar, and formats a point in time as text.
 */
using ZallaRen.Common.Charts;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Controls.Chart;

namespace ZallaRen.WpfClient.Chart
{
	public interface ICalendarAxis : IRangeAxis<int>, IAxis, IRangeConsumer<int>, IValueSizeConsumer<int>, IPixelMarginConsumer<int>
	{
		double ActualLength { get; }
		SeriesCalendar ActualCalendar { get; }

		string FormatPointInTime(PointInTime pointInTime);
	}
}
