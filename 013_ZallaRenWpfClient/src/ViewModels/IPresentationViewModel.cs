/*
 * Describes a presentation view: its rendered size and size unit, a background-render switch, its
 * title, and two animation lengths, one with the end delay and one without.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Enums;
using System;

namespace ZallaRen.WpfClient.ViewModels
{
    public interface IPresentationViewModel : IAnalysisViewModel, IUndoTransactionSource
    {
        double ActualWidth { get; }

        double ActualHeight { get; }

        ChartSizeUnit PresentationViewModelUnit { get; }

        bool IsBackgroundRender { get; set; }

        string PresentationTitle { get; }

        bool IsSizeDynamic { get; }

        TimeSpan GetFullAnimationDuration();

        TimeSpan GetFullAnimationDurationWithOutEndDelay();
    }
}
