/*
 * Holds the output-format choices used when writing data into Excel: period date type, value
 * order, orientation, missing-value output, sheet and title flags, and two attribute lists. Each
 * property reads and writes through the base class's GetValue and SetValue, and one object serves
 * as both IOutputSettings and IAdditionalMetadataSettings.
 */
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.OLE;
using ExcelEmbeddedDataStore = ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Core.Modules.OutputSettings;

public sealed class OutputFormatSettings : AutoSaveSettingsViewModel, IOutputSettings, IAdditionalMetadataSettings
{
    /// <summary>
    /// The constructor only forwards its dependencies to the base, passing true as the last
    /// argument.
    /// </summary>
    public OutputFormatSettings(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
        : base(logger, errorSink, metadata, settingsSource, true)
    {
    }

    /// <summary>
    /// Each getter unboxes the stored object with a direct cast, so a stored value of another type
    /// throws InvalidCastException.
    /// </summary>
    [Setting(ExcelEmbeddedDataStore.ExcelPeriodDateType.First)]
    public ExcelEmbeddedDataStore.ExcelPeriodDateType PeriodDateType
    {
        get => (ExcelEmbeddedDataStore.ExcelPeriodDateType)GetValue();
        set => SetValue(value);
    }

    [Setting(ExcelEmbeddedDataStore.ExcelOutputOrder.OldValuesFirst)]
    public ExcelEmbeddedDataStore.ExcelOutputOrder OutputOrder
    {
        get => (ExcelEmbeddedDataStore.ExcelOutputOrder)GetValue();
        set => SetValue(value);
    }

    [Setting(ExcelEmbeddedDataStore.ExcelOutputOrientation.Column)]
    public ExcelEmbeddedDataStore.ExcelOutputOrientation OutputOrientation
    {
        get => (ExcelEmbeddedDataStore.ExcelOutputOrientation)GetValue();
        set => SetValue(value);
    }

    [Setting(ExcelEmbeddedDataStore.ExcelMissingValueOutput.Empty)]
    public ExcelEmbeddedDataStore.ExcelMissingValueOutput MissingValueOutput
    {
        get => (ExcelEmbeddedDataStore.ExcelMissingValueOutput)GetValue();
        set => SetValue(value);
    }

    /// <summary>
    /// The two attribute lists have no setter and no attribute argument, so callers change them by
    /// editing the returned list in place.
    /// </summary>
    [Setting]
    public IList<string> AdditionalAttributes => (IList<string>)GetValue();

    [Setting]
    public IList<string> DefaultIncludedAttributes => (IList<string>)GetValue();

    [Setting(false)]
    public bool PreferNewSheet
    {
        get => (bool)GetValue();
        set => SetValue(value);
    }
        
    [Setting(false)]
    public bool TitleAsLink
    {
        get => (bool)GetValue();
        set => SetValue(value);
    }
}
