using ZallaRen.UsageStatistics;

namespace ZallaRen.WpfClient.Chart
{
    /// <summary>
    /// Counts a chart copied to the clipboard, by chart kind, formats and whether it links back.
    /// </summary>
    public static class ChartCopyCounter
    {
        public static void CountCopy(IUsageCounter usageCounter, string documentType, bool includeLink, ChartClipboardFormats formats)
        {
            usageCounter.Increment($"WpfClient.Document.{documentType}.Copy.{formats}{(includeLink ? ".Link" : string.Empty)}");
        }
    }
}
