/*
 * Units for relative time offsets; every member except OriginalFrequency carries a Description
 * attribute with its display text.
 */
using System.ComponentModel;

namespace ZallaRen.DataSeries;

public enum PointInTimeRelativeUnit
{
    [Description("Observation")]
    Observation,

    [Description("Year")]
    Year,

    [Description("Quarter")]
    Quarter,

    [Description("Month")]
    Month,

    [Description("Week")]
    Week,

    [Description("Day")]
    Day,

    OriginalFrequency
}
