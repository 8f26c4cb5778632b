/*
 * Describes how a binder page's content is shown: layout mode, zoom, padding, margins, background
 * color and scale-to-fit, plus header, footer and chart text settings.
 */
using System.Windows;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses.Binder;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
    public interface IPageContentViewProperties
    {
        LayoutMode LayoutMode { get; set; }
        /// <summary>
        /// Most settings come as a pair, a UseCustom flag beside the Actual value it goes with.
        /// </summary>
        bool UseCustomZoomFactor { get; set; }
        double ActualZoomFactor { get; set; }

        bool UseCustomPadding { get; set; }
        double ActualPadding { get; set; }

        bool UseCustomMargin { get; set; }
        Size ActualMarginSize { get; set; }
        bool ActualUniformMarginSize { get; set; }

        bool UseCustomPageMargin { get; set; }
        Thickness ActualPageMargin { get; set; }
        bool ActualUniformPageMargin { get; set; }

        bool UseCustomBackgroundColor { get; set; }
        Color ActualBackgroundColor { get; set; }


        bool UseCustomScaleToFit { get; set; }
        bool ActualScaleToFit { get; set; }

        /// <summary>
        /// Header, footer and chart text are get-only, so callers can't replace them through this
        /// interface.
        /// </summary>
        TextProperties Header { get; }
        TextProperties Footer { get; }
        ChartTextViewProperties ChartTextView { get; }
    }
}
