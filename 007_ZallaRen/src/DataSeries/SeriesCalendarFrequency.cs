namespace ZallaRen.DataSeries;

/// <summary>
/// Values are stored codes, and the order runs from coarsest to finest frequency, so do not
/// renumber.
/// </summary>
public enum SeriesCalendarFrequency
{
    Ordinal = 0x00,

    // 1 per year
    Annual = 0x01,

    // 2 per year
    SemiAnnual = 0x02,

    // 3 per year
    QuadMonthly = 0x03,

    // 4 per year
    Quarterly = 0x04,

    // 6 per year
    BiMonthly = 0x05,

    // 12 per year
    Monthly = 0x06,

    // Various per week
    Weekly = 0x07,

    // Various per month
    Daily = 0x08
}
