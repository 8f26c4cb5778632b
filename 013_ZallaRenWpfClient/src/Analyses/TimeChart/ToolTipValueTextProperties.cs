/*
 * Supplies tool-tip text settings for the value, with the template string below as default text
 * and Arial as default font family.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart;

public class ToolTipValueTextProperties : ToolTipTextProperties {
    public ToolTipValueTextProperties()
        : base("{s .Value}", "Arial") {
    }
}
