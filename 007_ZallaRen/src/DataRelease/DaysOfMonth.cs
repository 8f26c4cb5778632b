/*
 * Day-of-month flags on a long: One through ThirtyOne each take one bit, bit 0 up to bit 30, so a
 * set of days combines by bitwise OR; for example One | Fifteen is 0x4001. None is zero.
 */
using System;

namespace ZallaRen.DataRelease
{
    [Flags]
    public enum DaysOfMonth : long
    {
        None = 0,
        One = 0b1,
        Two = 0b10,
        Three = 0b100,
        Four = 0b1000,
        Five = 0b1_0000,
        Six = 0b10_0000,
        Seven = 0b100_0000,
        Eight = 0b1000_0000,
        Nine = 0b1_0000_0000,
        Ten = 0b10_0000_0000,
        Eleven = 0b100_0000_0000,
        Twelve = 0b1000_0000_0000,
        Thirteen = 0b1_0000_0000_0000,
        Fourteen = 0b10_0000_0000_0000,
        Fifteen = 0b100_0000_0000_0000,
        Sixteen = 0b1000_0000_0000_0000,
        Seventeen = 0b1_0000_0000_0000_0000,
        Eighteen = 0b10_0000_0000_0000_0000,
        Nineteen = 0b100_0000_0000_0000_0000,
        Twenty = 0b1000_0000_0000_0000_0000,
        TwentyOne = 0b1_0000_0000_0000_0000_0000,
        TwentyTwo = 0b10_0000_0000_0000_0000_0000,
        TwentyThree = 0b100_0000_0000_0000_0000_0000,
        TwentyFour = 0b1000_0000_0000_0000_0000_0000,
        TwentyFive = 0b1_0000_0000_0000_0000_0000_0000,
        TwentySix = 0b10_0000_0000_0000_0000_0000_0000,
        TwentySeven = 0b100_0000_0000_0000_0000_0000_0000,
        TwentyEight = 0b1000_0000_0000_0000_0000_0000_0000,
        TwentyNine = 0b1_0000_0000_0000_0000_0000_0000_0000,
        Thirty = 0b10_0000_0000_0000_0000_0000_0000_0000,
        ThirtyOne = 0b100_0000_0000_0000_0000_0000_0000_0000,
        /// <summary>
        /// Last is the negated 2^31, so as a long its bits 31 through 63 are all set; it overlaps
        /// no numbered day, and a test such as (days &amp; Last) == Last needs all 33 of those
        /// bits, not bit 31 alone.
        /// </summary>
        Last = -0b1000_0000_0000_0000_0000_0000_0000_0000,

    }
}
