/*
 * Copy-special preferences built on the additional-metadata settings. They cover the header
 * choice, which descriptive parts to include, date format, value order, orientation, and Excel
 * period-date and missing-value output. Save is a separate call.
 */
using System.Windows;
using System.Windows.Controls;

using ZallaRen.WpfClient.Settings;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Controls.SeriesGridControl;

namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

public interface ICopySpecialSettings : IAdditionalMetadataSettings
{
	ColumnHeaderValuePreference HeaderValuePreference { get; set; }
	
	bool IncludeDescription { get; set; }

	bool IncludeAnalysisDescription { get; set; }

	bool IncludeName { get; set; }

	bool IncludeLabels { get; set; }

	CopySpecialDateFormatType DateFormatType { get; set; }

	CopySpecialValueOrder ValueOrder { get; set; }

	CopySpecialOrientation Orientation { get; set; }

	/// <summary>
	/// PeriodDateType and MissingValueOutput use Excel-specific enums from the embedded data store
	/// namespace.
	/// </summary>
	ExcelPeriodDateType PeriodDateType { get; set; }

	ExcelMissingValueOutput MissingValueOutput { get; set; }

	void Save();
}
