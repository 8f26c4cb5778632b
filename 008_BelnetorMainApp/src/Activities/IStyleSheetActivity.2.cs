using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.WpfClient.Activities;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Activities;

/// <summary>
/// A document activity that can also start new style sheet documents.
/// </summary>
public interface IStyleSheetActivity : IDocumentActivity
{
    /// <summary>
    /// Initializes a new instance of a style sheet document.
    /// </summary>
    /// <param name="source">initial stylesheet</param>
    Task CreateNew(AnalysisStyleSheetSource source);
}
