using System.Diagnostics.CodeAnalysis;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// Cached properties for <see cref="ReportModule"/>.
    /// </summary>
    public class ReportProperties  : VariableProperties
	{
	}
}
