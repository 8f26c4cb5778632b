/*
 * Shows a dialog for creating a calculated series from channel properties, a series and a
 * description, returning a nullable bool like a WPF dialog result.
 */
using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.CentralDatabaseProvider.ViewModels {
	public interface ICreateCalculatedSeriesController {
		bool? ShowDialog(MyCalculatedSeriesChannelProperties channelProperties, Series series, string description);
	}
}
