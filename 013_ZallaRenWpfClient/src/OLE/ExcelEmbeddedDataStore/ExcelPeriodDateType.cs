namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    /// <summary>
    /// Controls what date should be put in Excel in conjunction with a period date.
    /// </summary>
    public enum ExcelPeriodDateType
    {
        /// <summary>
        /// First and last pick the boundary dates of the period.
        /// </summary>
        First,
        Last,
        AsDisplayed,
    }
}
