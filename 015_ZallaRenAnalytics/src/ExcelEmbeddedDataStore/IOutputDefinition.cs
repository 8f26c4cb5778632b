/*
 * Settings for Excel output: orientation, start and end dates, value order, period date choice,
 * missing-value output, and nullable fixed row and column indexes. Order, period date type and two
 * flags are get-only.
 */
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public interface IOutputDefinition : IEmbeddedData, Communication.IXmlLoadSave
    {
        bool TitlesAsLink { get; set; }

        ExcelOutputOrientation OutputOrientation { get; set; }

        PointInTime StartDate { get; set; }

        PointInTime EndDate { get; set; }

        ExcelOutputOrder OutputOrder { get; }

        ExcelPeriodDateType PeriodDateType { get; }

        ExcelMissingValueOutput ExcelMissingValueOutput { get; set; }

        bool OnlyAdjustColumnWidthForValues { get; }

        bool UsesCommonCalendar { get; }

        int? FixedColumnIndex { get; set; }
        int? FixedRowIndex { get; set; }
    }
}
