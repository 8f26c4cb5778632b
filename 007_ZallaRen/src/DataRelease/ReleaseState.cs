/*
 * Explicit numbers 0 to 4 fix each state's value; Pending is 0, the default of an unset field.
 */
namespace ZallaRen.DataRelease
{
    /// <summary>
    /// The Release State
    /// </summary>
    public enum ReleaseState
    {
        #region Values

        Pending = 0,
        KeyDataUpdate = 1,
        AllDataUpdate = 2,
        Canceled = 3,
        PartiallyUpdated = 4
        #endregion Values

    }
}
