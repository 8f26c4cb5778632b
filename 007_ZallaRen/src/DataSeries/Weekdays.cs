/*
 * Flags with one bit per day, from Sunday (1) to Saturday (0x40), so days combine with bitwise OR.
 */
using System;

namespace ZallaRen.Common.Entities;

[Flags]
public enum Weekdays
{
    None = 0,
    Sunday = 0x0001,
    Monday = 0x0002,
    Tuesday = 0x0004,
    Wednesday = 0x0008,
    Thursday = 0x0010,
    Friday = 0x0020,
    Saturday = 0x0040,
    /// <summary>
    /// Equals 0x7F, all seven bits; All is the same value under another name.
    /// </summary>
    FullWeek = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday,
    All = FullWeek,
    /// <summary>
    /// Composite ranges follow, e.g. MondayToFriday is 0x3E.
    /// </summary>
    MondayToFriday = Monday | Tuesday | Wednesday | Thursday | Friday,
    SaturdayToThursday = Saturday | Sunday | Monday | Tuesday | Wednesday | Thursday,
    SaturdayToWednesday = Saturday | Sunday | Monday | Tuesday | Wednesday,
    SundayToThursday = Sunday | Monday | Tuesday | Wednesday | Thursday,
    MondayToThursdayAndSaturday = Monday | Tuesday | Wednesday | Thursday | Saturday
}
