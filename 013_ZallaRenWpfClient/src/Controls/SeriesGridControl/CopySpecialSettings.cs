using System.Collections.Generic;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Settings;

namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// The stored choices of the copy-special dialog; each property's attribute gives its default
/// when nothing is stored yet, and Save writes them back.
/// </summary>
public sealed class CopySpecialSettings : SettingsViewModel, ICopySpecialSettings
{
	public CopySpecialSettings(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
		: base(logger, metadata, settingsSource, true)
	{
	}

	[Setting(ColumnHeaderValuePreference.SeriesDescription)]
	public ColumnHeaderValuePreference HeaderValuePreference
	{
		get => GetValue<ColumnHeaderValuePreference>();
		set => SetValue(value);
	}

	[Setting(true)]
	public bool IncludeDescription
	{
		get => GetValue<bool>();
		set => SetValue(value);
	}

	[Setting(false)]
	public bool IncludeAnalysisDescription
	{
		get => GetValue<bool>();
		set => SetValue(value);
	}

	[Setting(false)]
	public bool IncludeName
	{
		get => GetValue<bool>();
		set => SetValue(value);
	}

	[Setting(false)]
	public bool IncludeLabels
	{
		get => GetValue<bool>();
		set => SetValue(value);
	}

	[Setting(CopySpecialDateFormatType.Short)]
	public CopySpecialDateFormatType DateFormatType
	{
		get => GetValue<CopySpecialDateFormatType>();
		set => SetValue(value);
	}

	[Setting(CopySpecialValueOrder.AsDisplayed)]
	public CopySpecialValueOrder ValueOrder
	{
		get => GetValue<CopySpecialValueOrder>();
		set => SetValue(value);
	}

	[Setting(CopySpecialOrientation.Columns)]
	public CopySpecialOrientation Orientation
	{
		get => GetValue<CopySpecialOrientation>();
		set => SetValue(value);
	}

	[Setting(ExcelPeriodDateType.First)]
	public ExcelPeriodDateType PeriodDateType
	{
		get => GetValue<ExcelPeriodDateType>();
		set => SetValue(value);
	}

	[Setting(ExcelMissingValueOutput.Empty)]
	public ExcelMissingValueOutput MissingValueOutput
	{
		get => GetValue<ExcelMissingValueOutput>();
		set => SetValue(value);
	}

	[Setting]
	public IList<string> AdditionalAttributes => GetValue<IList<string>>();

	[Setting]
	public IList<string> DefaultIncludedAttributes => GetValue<IList<string>>();

	public void Save()
	{
		// This blocks until the asynchronous save completes.
		SaveCore().Wait();
	}
}
