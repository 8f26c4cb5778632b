/*
 * A legend entry whose text is an editable dynamic text item. It raises property-change
 * notifications and takes its LegendTextMode from the described LegendTextModes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.WpfClient.Chart;

public interface ILegendTextItem : IEditableDynamicTextItem, INotifyPropertyChanged
{
	ChartTitleMode LegendTextMode { get; set; }
	IEnumerable<ValueDescription<ChartTitleMode>> LegendTextModes { get; }
}
