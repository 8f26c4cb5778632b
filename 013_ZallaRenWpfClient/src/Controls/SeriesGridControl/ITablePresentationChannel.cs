/*
 * Declares the copy-special option enums, plus a table channel contract. That contract adds change
 * notification, a new flag, visibility, display order and value formatting to an analysis series
 * channel.
 */
using System.ComponentModel;

using ZallaRen.WpfClient.Settings;
using System.Windows;
using ZallaRen.WpfClient.Controls.SeriesGridControl;

namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// In each enum here the first member has value zero, so it is the default.
/// </summary>
public enum ColumnHeaderValuePreference
{
	SeriesDescription,
	ChannelDescription
}

public enum CopySpecialDateFormatType
{
	Short,
	Long,
	NoDate
}

public enum CopySpecialValueOrder
{
	AsDisplayed,
	OldestFirst,
	LatestFirst
}

public enum CopySpecialOrientation
{
	Columns,
	Rows
}

public interface ITablePresentationChannel : IAnalysisSeriesChannel, INotifyPropertyChanged
{
	bool IsNew { get; set; }
	bool IsVisibleInPresentation { get; set; }
	int DisplayIndex { get; set; }
	bool UseAutomaticValueSettings { get; set; }
	int Scale { get; set; }
	int Decimals { get; set; }
}
