/*
 * Each value holds one bit, so several combine by bitwise OR.
 */
using System;

namespace ZallaRen.DataRelease
{
    [Flags]
    public enum DayOfWeekConditions {
        None = 0,
        First = 0b1,
        Second = 0b10,
        Third = 0b100,
        Fourth = 0b1000,
        Last = 0b10000,}
}
