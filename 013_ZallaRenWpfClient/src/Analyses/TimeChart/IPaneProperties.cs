/*
 * Declares the ornament kinds and line directions used in time charts, and the contract for one
 * chart pane. A pane carries an expression context, its channel id, index and height. It exposes a
 * subtitle, main and alternate value axes, a graph area, two ornament collections, axis
 * annotations, range paint and two vertical grid line groups. Settable defaults cover legend
 * labels and the text and enablement of observation, axis value and axis annotation labels. Since
 * it extends INotifyPropertyChanged, implementers can report changes to these values.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using System.ComponentModel;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public enum OrnamentType
    {
        TextBox,
        Line,
        LegendLabel,
        ValueLabel,
        ObservationLabel,
        Legend,
        RangeObservationLabel,
        Arrow,
        StyleSheetToolTip
    }

    public enum LineDirection
    {
        Southeast,
        Southwest,
        Northeast,
        Northwest
    }

    public interface IPaneProperties : INotifyPropertyChanged
    {
        IExpressionContext PaneContext { get; set; }

        string ChannelId { get; }

        int PaneIndex { get; set; }

        double PaneHeight {get; set;}

        SubtitleProperties Subtitle { get; }

        ValueAxisProperties MainScale { get; }

        ValueAxisProperties AlternateScale { get; }

        GraphAreaProperties GraphArea { get; }

        string ChartInkData { get; set; }

        OrnamentCollectionProperties OrnamentCollection { get; }

        OrnamentCollectionProperties OrnamentCollection2 { get; }

        AxisAnnotationCollectionProperties AxisAnnotationCollection { get; }

        RangePaintCollectionProperties RangePaint { get; }

        IGridLinesProperties VerticalGridLines { get; }

        IGridLinesProperties VerticalValueGridLines { get; }

        bool ShowLegendLabels { get; set; }

        string DefaultObservationLabelText { get; set; }

        string DefaultAxisValueLabelText { get; set; }

        bool DefaultAxisValueLabelsIsEnabled { get; set; }

        bool DefaultAxisAnnotationLabelsIsEnabled { get; set; }
    }
}
