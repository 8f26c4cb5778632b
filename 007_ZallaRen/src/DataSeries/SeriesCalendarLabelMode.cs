/*
 * Calendar label formats numbered 0 through 7, from year to week.
 */
namespace ZallaRen.DataSeries;

public enum SeriesCalendarLabelMode
{
    Year = 0x00,
    PartOfYear = 0x01,
    FullMonth = 0x02,
    ShortMonth = 0x03,
    VeryShortMonth = 0x04,
    DayOfMonth = 0x05,
    Quarter = 0x06,
    Week = 0x07
}
