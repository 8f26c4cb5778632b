/*
 * Supplies tool-tip text settings whose default text is empty and whose default font family is
 * Arial.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart;

public class ToolTipDescriptionTextProperties : ToolTipTextProperties {
    public ToolTipDescriptionTextProperties()
        : base("", "Arial") {
    }
}
