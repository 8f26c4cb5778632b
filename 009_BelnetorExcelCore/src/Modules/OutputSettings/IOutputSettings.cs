/*
 * Holds the choices for writing Excel output: period date type, order, orientation, missing-value
 * output, whether to prefer a new sheet and whether titles are links, plus inherited metadata
 * settings.
 */
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Core.Modules.OutputSettings
{
    public interface IOutputSettings : IAdditionalMetadataSettings
    {
        ExcelPeriodDateType PeriodDateType { get; set; }

        ExcelOutputOrder OutputOrder { get; set; }

        ExcelOutputOrientation OutputOrientation { get; set; }

        ExcelMissingValueOutput MissingValueOutput { get; set; }

        bool PreferNewSheet { get; set; }

        bool TitleAsLink { get; set; }
    }
}
