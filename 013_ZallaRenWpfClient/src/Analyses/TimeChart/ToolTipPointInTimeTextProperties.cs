/*
 * Supplies tool-tip text settings for the point in time, with the template string below as default
 * text and Arial as default font family.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart;

public class ToolTipPointInTimeTextProperties : ToolTipTextProperties {
    public ToolTipPointInTimeTextProperties()
        : base("{s [0].Date -m -s \" \"}{s [0].ValueLabel -m -s \" \"}", "Arial") {
    }
}
