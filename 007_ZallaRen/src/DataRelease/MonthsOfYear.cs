/*
 * Month flags run from January at bit 0 to December at bit 11 and combine by OR; for example,
 * January | March is 0b101, or 5.
 */
using System;

namespace ZallaRen.DataRelease
{
    [Flags]
    public enum MonthsOfYear {
        None = 0,
        January = 0b1,
        February = 0b10,
        March = 0b100,
        April = 0b1000,
        May = 0b1_0000,
        June = 0b10_0000,
        July = 0b100_0000,
        August = 0b1000_0000,
        September = 0b1_0000_0000,
        October = 0b10_0000_0000,
        November = 0b100_0000_0000,
        December = 0b1000_0000_0000,
            }
}
