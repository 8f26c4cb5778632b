namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    public static class Constants
    {
        /// <summary>
        /// Prefix for Excel named ranges.
        /// </summary>
        public const string NamedRangePrefix = "Quanovel_";
    }
}
