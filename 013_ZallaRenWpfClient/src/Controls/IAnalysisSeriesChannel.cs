/*
 * Links an analysis channel id and its description to the Series it carries.
 */
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Settings;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.WpfClient.Controls;

public interface IAnalysisSeriesChannel
{
	string AnalysisChannelId { get; }
	string Description { get; }
	Series Series { get; }
}
