namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// How an undo unit is added.
    /// </summary>
    public enum AddOption
    {
        /// <summary>
        /// Each option is a separate bit value; None is zero.
        /// </summary>
        None = 0x00,
        ReplaceAll = 0x01, 
        ReplaceLast = 0x02,
        Append = 0x04,
        AddAfterCurrentSelection = 0x08,
    }
}
