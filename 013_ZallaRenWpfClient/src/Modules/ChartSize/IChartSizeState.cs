/*
 * Observable chart size state: a fixed-size toggle, real width and height, and the selected unit,
 * raising change notifications for bindings.
 */
using ZallaRen.Common.Enums;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.ChartSize {
	public interface IChartSizeState : INotifyPropertyChanged {
		bool IsFixedSize { get; set; }
		double RealWidth { get; set; }
		double RealHeight { get; set; }
		ChartSizeUnit SelectedUnit { get; set; }
	}
}
