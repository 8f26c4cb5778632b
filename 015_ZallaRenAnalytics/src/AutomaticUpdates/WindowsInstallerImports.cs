/*
 * Enumerations for a trust-check UI choice, a database open mode and an install state, each with
 * explicit numeric values.
 */
namespace ZallaRen.Analytics.AutomaticUpdates
{
    public enum WinTrustDataUIChoice
    {
        All = 1,
        None = 2,
        NoBad = 3,
        NoGood = 4
    }

    public enum OpenMode
    {
        ReadOnly = 0x00000000,
    }

    public enum InstallState
    {
        NotUsed = -7,
        BadConfig = -6,
        Incomplete = -5,
        SourceAbsent = -4,
        MoreData = -3,
        InvalidArg = -2,
        Unknown = -1,
        Broken = 0,
        Advertised = 1,
        /// <summary>
        /// Removed shares the value 1 with Advertised, so the two cannot be told apart once stored
        /// as a number.
        /// </summary>
        Removed = Advertised,
        Absent = 2,
        Local = 3,
        Source = 4,
        Default = 5
    }
}
