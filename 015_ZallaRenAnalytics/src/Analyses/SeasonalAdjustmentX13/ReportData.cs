/*
 * A plain holder for three byte arrays and an error message string, with no logic of its own.
 */
namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public class ReportData
    {
        public byte[] Main { get; set; }
        public byte[] Log { get; set; }
        public byte[] Error { get; set; }
        public string ErrorMessage { get; set; }
    }
}
