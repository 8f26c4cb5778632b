/*
 * Describes the selected chart element: its properties view model, data series, point in time,
 * description and a settable dynamic text item.
 */
using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.Analytics.DynamicText;

namespace ZallaRen.WpfClient.Chart;

public interface ISelectedChartElement
{
	object PropertiesViewModel { get; }
	IEnumerable<Series> DataSeries { get; }
	PointInTime PointInTime { get; }
	string ElementDescription { get; }
	object DynamicTextItem { get; set; }
}
