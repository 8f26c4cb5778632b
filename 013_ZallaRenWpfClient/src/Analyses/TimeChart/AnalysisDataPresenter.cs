/*
 * Option enums for time charts: scale syncing, time axis detail, step units and abbreviation, plot
 * border sides, legend layout and position, axis titles, ticks, and annotation line ends, anchors
 * and alignment.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Shapes;

using ZallaRen.Analyses;
using ZallaRen.Analyses.TimeChart;

using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public enum SyncScaleMode { None, Grid, Values };
    public enum TimeAxisMinimumDetail { Day, Month, Year };
    public enum TimeAxisManualStepUnit { Day, Week, Month, Quarter, Year };
    public enum TimeAxisAbbreviationLevel { All, Short, NoAbbreviations };
    public enum GraphAreaBorderSide { All, LeftBottomRight, VisibleAxis, Bottom, LeftRight, VisibleLeftRight };
    public enum LegendLayoutMode { MultipleColumns, OneColumn, Flow };
    public enum LegendLocation { Top, Left, Right, Bottom, Floating };
    public enum AxisTitleLocation { Outside, AboveCentered, AboveInside };
    /// <summary>
    /// This is a separate type from the bar chart AxisTickMode of the same name, so code importing
    /// both namespaces must qualify it.
    /// </summary>
    public enum AxisTickMode { None, Inside, Outside, Cross };
    public enum BalloonStyle { Balloon, Speech };
    /// <summary>
    /// Unlike ArrowStyle, this has None, so a line end can be left without a marker.
    /// </summary>
    public enum LineEndStyle { None, Arrow, FilledArrow, Diamond };
    public enum AnchorStyle { None, Circle, Ellipse, Rectangle };
    public enum ArrowStyle { Arrow, FilledArrow, Diamond };
    public enum ContentAlignment { LeftTop, CenterMiddle, RightBottom }
}
