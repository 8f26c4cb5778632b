/*
 * Creates new analysis style sheets through a single factory method.
 */
using ZallaRen.AnalyticsProperties.Stylesheet;

namespace ZallaRen.WpfClient.ViewModels
{
    public interface IStyleSheetFactory
    {
        AnalysisStyleSheet CreateStyleSheet();
    }
}
