/*
 * Enums for where a bar chart axis is drawn and how its tick marks sit against the axis line.
 */
using System.Windows;

using ZallaRen.Analyses;
using ZallaRen.WpfClient.Analyses.Binder;

using Telerik.Windows.Controls;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public enum AxisLocation { None, Header, Footer, Both , Default};
    public enum AxisTickMode { None, Inside, Outside, Cross};
}
