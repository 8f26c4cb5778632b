/*
 * Extends the calendar chart view model with range paint editing, an annotations command bar and
 * the presentation command group. Range paint opens a dialog on the chart-level interval list.
 * While the dialog is open, each edit, insertion and removal is mirrored into a parallel interval
 * list on every channel pane, matched by position. Closing the dialog either assigns channel ids
 * and writes the change to the manuscript, or drops intervals without ids and reloads the
 * properties.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using ZallaRen;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public sealed class AnalyticsCalendarChartViewModel : CalendarChartViewModel
{
    private readonly IPerDocumentResolver m_resolver;
    private readonly ChartAnnotationsCommandBar m_annotationCommandBar;

    public AnalyticsCalendarChartViewModel(ILogger logger, IErrorSink errorSink, ChartViewPropertiesDependencies baseDependencies, CalendarScatterChartViewModelDependencies dependencies)
        : base(logger, errorSink, baseDependencies, dependencies)
    {
        m_resolver = baseDependencies.Resolver;
        AddHandler(BelnetorCommands.Layout, ExecuteLayout);
        AddHandler(CommonCommands.EditExpression, ExecuteEditDynamicText, CanExecuteEditDynamicText);
        AddHandler(BelnetorCommands.RangePaint, ExecuteRangePaint, CanExecuteRangePaint);
        AddHandler(CommonCommands.EditSvg, ExecuteEditSvg, CanExecuteStyleSheetEditSvg);
        m_annotationCommandBar = new ChartAnnotationsCommandBar {Properties = this};
    }

    public override AnalysisViewModelCapabilities Capabilities => base.Capabilities | AnalysisViewModelCapabilities.CanShowAnnotations;

    /// <summary>
    /// Range paint is available only when the analysis is named "TimeChart".
    /// </summary>
    private bool CanExecuteRangePaint(object obj) => Equals(AnalysisName, "TimeChart");

    private static bool CanExecuteStyleSheetEditSvg(object? value) => value is ZallaRen.WpfClient.Chart.CopyrightViewProperties;

    private void ExecuteRangePaint(object obj)
    {
        var paintCreated = true;
        using (BlockDataModelUpdates())
        {
            var dialog = m_resolver.Resolve<RangePaintDialogViewModel>();
            // Sorts the chart intervals by SortOrder and refills the collection, so that list
            // positions match sort order before they are copied into the panes. For example, A(2),
            // B(0), C(1) becomes B, C, A.
            var orderedIntervals = RangePaint.Intervals.OrderBy(p => p.SortOrder).ToList();
            RangePaint.Intervals.Clear();
            orderedIntervals.ForEach(p => RangePaint.Intervals.Add(p));
            // Rebuilds each pane's list as copies in the same order. It runs inside the
            // BlockDataModelUpdates scope and throws unless IsUpdatingFromCalculationResult is
            // set.
            EnsureAllPanesHasAllRanges();

            dialog.Initialize(RangePaint.Intervals, TemplateRangePaintProperties.Color);
            // The handlers are attached only while the dialog is open and are detached in finally
            // even if the dialog throws, so edits made outside the dialog are not mirrored.
            try
            {
                foreach (var interval in RangePaint.Intervals)
                    interval.PropertyChanged += HandleRangeIntervalChanged;
                RangePaint.Intervals.CollectionChanged += HandleRangeCollectionChanged;
                if (DialogHost.ShowDialog(dialog) == true)
                {
                    foreach (var interval in ActualPanes.Cast<IPaneViewProperties>().SelectMany(p => p.RangePaint.Intervals))
                    {
                        // When the dialog is accepted, every pane interval that still lacks a
                        // channel id gets a new one from the manuscript.
                        if (interval.ChannelId == null)
                            interval.ChannelId = Manuscript.CreateChannelId();
                    }

                    paintCreated = false;
                }
            }
            finally
            {
                foreach (var interval in RangePaint.Intervals)
                {
                    interval.PropertyChanged -= HandleRangeIntervalChanged;
                }

                RangePaint.Intervals.CollectionChanged -= HandleRangeCollectionChanged;
            }
        }

        // paintCreated stays true when the dialog is not accepted. In that case, intervals without
        // a channel id are removed from each pane and the properties are reloaded; otherwise the
        // manuscript is updated.
        if (paintCreated)
        {
            using (BlockDataModelUpdates())
            {
                foreach (var pane in ActualPanes)
                {
                    var rangePaint = ((IPaneViewProperties)pane).RangePaint;
                    rangePaint.Intervals.Where(p => p.ChannelId == null).ToList().ForEach(p => rangePaint.Intervals.Remove(p));
                }
            }

            RefreshPropertiesFromCalculationResult();
        }
        else
        {
            UpdateManuscriptFromChannels("Change of fill");
        }
    }

    /// <summary>
    /// Copies every property of the edited chart interval onto the pane interval at the same index,
    /// through a record stored and loaded with Converter. This relies on the pane lists staying
    /// index-aligned with RangePaint.Intervals.
    /// </summary>
    private void HandleRangeIntervalChanged(object? sender, PropertyChangedEventArgs e)
    {
        var interval = (RangePaintIntervalProperties)sender!;
        var index = RangePaint.Intervals.IndexOf(interval);
        var template = new AnalysisProperties(Guid.Empty);
        template.StoreNestedRecord(interval, Converter);
        foreach (var pane in Panes.Channels)
        {
            template.LoadRecord(pane.RangePaint.Intervals[index], Converter);
        }
    }

    private void HandleRangeCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems != null)
        {
            foreach (RangePaintIntervalProperties oldInterval in e.OldItems)
            {
                oldInterval.PropertyChanged -= HandleRangeIntervalChanged;
                foreach (var pane in Panes.Channels)
                {
                    // OldStartingIndex is reused for each removed item because every removal
                    // shifts the remaining items down. For example, removing two items from index
                    // 2 calls RemoveAt(2) twice on every pane.
                    pane.RangePaint.Intervals.RemoveAt(e.OldStartingIndex);
                }
            }
        }

        if (e.NewItems != null)
        {
            // New items are inserted into each pane at consecutive positions starting at
            // NewStartingIndex, with each pane getting its own copy. The new chart interval is
            // then subscribed so that its later edits are mirrored.
            var index = e.NewStartingIndex;
            foreach (var newInterval in e.NewItems.Cast<RangePaintIntervalProperties>())
            {
                var template = new AnalysisProperties(Guid.Empty);
                template.StoreNestedRecord(newInterval, Converter);
                foreach (var pane in Panes.Channels)
                {
                    var interval = new RangePaintIntervalProperties();
                    template.LoadRecord(interval, Converter);
                    pane.RangePaint.Intervals.Insert(index, interval);
                }

                newInterval.PropertyChanged += HandleRangeIntervalChanged;
                ++index;
            }
        }

        // Renumbers SortOrder to match list positions 0..n-1 after any change.
        RangePaint.Intervals.ForEachWithIndex((p, i) => p.SortOrder = i);
    }

    private void EnsureAllPanesHasAllRanges()
    {
        if (!IsUpdatingFromCalculationResult)
            throw new InvalidOperationException("Change notifications must be suppressed.");

        foreach (var pane in Panes.Channels)
        {
            // The pane lists are cleared first so that repeated calls don't duplicate intervals.
            pane.RangePaint.Intervals.Clear();
        }
        foreach (var template in RangePaint.Intervals)
        {
            var analysisProperties = new AnalysisProperties(Guid.Empty);
            analysisProperties.StoreNestedRecord(template, Converter);
            foreach (var pane in Panes.Channels)
            {
                var interval = new RangePaintIntervalProperties();
                analysisProperties.LoadRecord(interval, Converter);
                pane.RangePaint.Intervals.Add(interval);
            }
        }
    }

    public override void ShowPropertiesForSelectedElement()
    {
        base.ShowPropertiesForSelectedElement();
        // After the base shows the properties, the presentation command group is activated.
        CommandBarService.ActivateCommandBarGroup("PresentationBar");
    }

    protected override void GetCommandBarsOverride(IList<ICommandBar> commandBars)
    {
        base.GetCommandBarsOverride(commandBars);
        // Places the annotations bar just before the last bar supplied by the base. The base must
        // supply at least one bar, since an empty list gives index -1.
        commandBars.Insert(commandBars.Count - 1, m_annotationCommandBar);
    }
}
