/*
 * Declares two font-and-colour contracts for chart axes. The title contract reaches its owning
 * axis through Axis. The axis contract adds grid lines, tick colour and mode, label visibility,
 * spacing, distance and title selection.
 */
using System.Windows;

using ZallaRen.Common.Infrastructure;
using ZallaRen.WpfClient.Common.IconBundles;
using ZallaRen.WpfClient.Resources;
using System.Collections.Generic;
using System.Windows.Media;
using ZallaRen.WpfClient.Common;
using ZallaRen.WpfClient.Settings;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.CommonViewProperties;

namespace ZallaRen.WpfClient.Chart;

public interface ICommonAxisTitleViewProperties
{
	FontFamily FontFamily { get; set; }
	double FontSize { get; set; }
	FontStyle FontStyle { get; set; }
	FontWeight FontWeight { get; set; }
	FontStretch FontStretch { get; set; }
	Color TextColor { get; set; }
	TextAlignment TextAlignment { get; set; }
	ICommonAxisViewProperties Axis { get; }
	/// <summary>
	/// Distance is read-only on the title contract but settable on the axis contract below.
	/// </summary>
	double Distance { get; }
}

public interface ICommonAxisViewProperties
{
	MajorGridLinesProperties GridLines { get; }
	MinorGridLinesProperties MinorGridLines { get; }
	Color TickMarkColor { get; }
	bool CanEditCustomTitle { get; }
	string CustomTitle { get; set; }
	/// <summary>
	/// TitleModes pairs each ChartTitleMode value with a description, and TitleMode holds the
	/// chosen value.
	/// </summary>
	IEnumerable<ValueDescription<ChartTitleMode>> TitleModes { get; }
	ChartTitleMode TitleMode { get; set; }
	FontFamily FontFamily { get; set; }
	double FontSize { get; set; }
	FontStyle FontStyle { get; set; }
	FontWeight FontWeight { get; set; }
	FontStretch FontStretch { get; set; }
	Color TextColor { get; set; }
	ChartViewProperties TimeChartView { get; }
	AxisTickMode TickMode { get; set; }
	string UserCustomTitle { get; set; }
	bool ShowLabels { get; set; }
	double Spacing { get; set; }
	double Distance { get; set; }
}
