/*
 * Supplies copy-special options as plain auto-properties that start at fixed defaults: series
 * descriptions as headers, descriptions included, short dates, values as displayed, in columns,
 * the first period date and empty cells for missing values.
 */
using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// Copy-special choices with the defaults of <see cref="CopySpecialSettings"/>, for a table
/// that keeps no stored choices; Save keeps them for this table only.
/// </summary>
public sealed class DefaultCopySpecialSettings : ICopySpecialSettings
{
	public ColumnHeaderValuePreference HeaderValuePreference { get; set; } = ColumnHeaderValuePreference.SeriesDescription;
	public bool IncludeDescription { get; set; } = true;
	public bool IncludeAnalysisDescription { get; set; }
	public bool IncludeName { get; set; }
	public bool IncludeLabels { get; set; }
	public CopySpecialDateFormatType DateFormatType { get; set; } = CopySpecialDateFormatType.Short;
	public CopySpecialValueOrder ValueOrder { get; set; } = CopySpecialValueOrder.AsDisplayed;
	public CopySpecialOrientation Orientation { get; set; } = CopySpecialOrientation.Columns;
	public ExcelPeriodDateType PeriodDateType { get; set; } = ExcelPeriodDateType.First;
	public ExcelMissingValueOutput MissingValueOutput { get; set; } = ExcelMissingValueOutput.Empty;
	/// <summary>
	/// Both lists start empty and have no setter, so callers change them by adding or removing
	/// items, never by replacing them.
	/// </summary>
	public IList<string> AdditionalAttributes { get; } = new List<string>();
	public IList<string> DefaultIncludedAttributes { get; } = new List<string>();

	/// <summary>
	/// Nothing is persisted here; the choices stay in this instance's properties for as long as it
	/// lives.
	/// </summary>
	public void Save()
	{
	}
}
