namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Whether slice values are rebased, and if so by ratio or by difference.
    /// </summary>
    public enum SliceRebaseOption
    {
        /// <summary>
        /// No rebase
        /// </summary>
        None,
        /// <summary>
        /// Multiplicative
        /// </summary>
        Normal,
        /// <summary>
        /// Additive
        /// </summary>
        Additive
    }
}
