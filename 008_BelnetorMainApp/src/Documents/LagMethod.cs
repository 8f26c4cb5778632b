namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Defines whether to look back or forward to find valid dates for sampling
    /// </summary>
    public enum LagMethod
    {
        /// <summary>
        /// No lead/lag is applied
        /// </summary>
        None,
        /// <summary>
        /// Look backwards to find previous valid date(s)
        /// </summary>
        Lead,
        /// <summary>
        /// Look forward to find next valid date(s)
        /// </summary>
        Lag,
    }
}
