/*
 * Describes one chart pane and raises INotifyPropertyChanged. Layout values such as index, height
 * and ink data can be set, while the nested property groups for subtitle, scales, graph area,
 * ornaments, annotations, range paint and grid lines are get-only. Each pane also carries its own
 * expression context.
 */
using ZallaRen.Analytics.DynamicText;
using System.ComponentModel;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public interface IPaneProperties : INotifyPropertyChanged
    {
        IExpressionContext PaneContext { get; set; }
        string ChannelId { get; }

        //PaneProperties
        int PaneIndex { get; set; }
        double PaneHeight { get; set; }

        SubtitleProperties Subtitle { get; }

        ValueAxisProperties MainScale { get; }
        /// <summary>
        /// Uses the same ValueAxisProperties type as MainScale, so both scales are configured
        /// alike.
        /// </summary>
        ValueAxisProperties AlternateScale { get; }

        GraphAreaProperties GraphArea { get; }
        string ChartInkData { get; set; }

        OrnamentCollectionProperties OrnamentCollection { get; }
        OrnamentCollectionProperties OrnamentCollection2 { get; } //Ornaments displayed above the plot area

        //Axis annotations
        AxisAnnotationCollectionProperties AxisAnnotationCollection { get; }

        RangePaintCollectionProperties RangePaint { get; }

        /// <summary>
        /// Both vertical grid line groups use the IGridLinesProperties major and minor pair.
        /// </summary>
        IGridLinesProperties VerticalGridLines { get; }
        IGridLinesProperties VerticalValueGridLines { get; }

        bool ShowLegendLabels { get; set; }
        string DefaultObservationLabelText { get; set; }
        string DefaultAxisValueLabelText { get; set; }

        //Axis value labels
        bool DefaultAxisValueLabelsIsEnabled { get; set; }
        //Axis annotation labels
        bool DefaultAxisAnnotationLabelsIsEnabled { get; set; }
    }
}
