/*
 * Sets up the Unity container and settings repository for the analytics activity: named analysis
 * view models, per-view settings state kept under registry keys, dialog views, and saved dialog
 * window positions. Most view registrations call CreateViewPropertiesState while building their
 * constructor arguments. That call first registers a named settings-state type, with a registry
 * key derived from the view's class name. It then returns a ResolvedParameter pointing at that
 * name, so the view's constructor is given that particular state registration. Dialogs pair an
 * IDialogView binding in the container with a window-position setting in the repository, keyed by
 * the view model's type name.
 */
using System.Collections.Generic;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Documents.Lists;
using Belnetor.MainApp.Documents.MacroOutputPresentation;
using Belnetor.MainApp.Documents.RollingPrincipalComponent;
using Belnetor.MainApp.Documents.Scalar2;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.MainApp.Modules.MyListsActivity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

/// <summary>
/// Static holder for the analytics registrations; it keeps no state of its own between calls.
/// </summary>
public static class AnalysisViewRegistrations
{
    /// <summary>
    /// Each IAnalysisViewModel is registered under a string key such as "SeriesList" or "ARIMA",
    /// and callers resolve views by that key. This has to run before any of these keys are
    /// resolved. CreateViewPropertiesState is evaluated as an argument, so each view's state
    /// registration is in place before the view's own registration is made.
    /// </summary>
    public static void Register(IUnityContainer container, ISettingsRepository settingsRepository)
    {
        // The key here sits under SeriesListState rather than AnalyticsActivity. The
        // ContainerControlledLifetimeManager makes this one shared instance for the container.
        container.RegisterRegistrySettings<ISeriesListSeriesInfoViewState, SeriesListSeriesInfoViewState>(
            new ContainerControlledLifetimeManager(), true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"SeriesListState\SeriesInfoViewState"));

        // The constructor argument is the named state registered for "SeriesListViewProperties",
        // so the series list view receives its own persisted settings rather than a fresh default.
        container.RegisterType<IAnalysisViewModel, SeriesListViewProperties>("SeriesList",
                      new PartialInjectionConstructor(
                        CreateViewPropertiesState<SeriesListViewProperties>(container)));

        // Same pattern for each line below. For RateOfChangeViewProperties, the state is
        // registered under the name "RateOfChangeViewProperties" with the registry path
        // AnalyticsActivity\RateOfChangeViewPropertiesState. The view is registered under the
        // separate key "RateOfChange".
        container.RegisterType<IAnalysisViewModel, RateOfChangeViewProperties>("RateOfChange", new PartialInjectionConstructor(CreateViewPropertiesState<RateOfChangeViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, SmoothingViewProperties>("Smoothing", new PartialInjectionConstructor(CreateViewPropertiesState<SmoothingViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, StatisticsViewProperties>("Statistics", new PartialInjectionConstructor(CreateViewPropertiesState<StatisticsViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, RegressionViewProperties>("Regression", new PartialInjectionConstructor(CreateViewPropertiesState<RegressionViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, PerformanceViewProperties>("Performance", new PartialInjectionConstructor(CreateViewPropertiesState<PerformanceViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, AggregateViewProperties>("Aggregate", new PartialInjectionConstructor(CreateViewPropertiesState<AggregateViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, ArithmeticViewProperties>("Arithmetic", new PartialInjectionConstructor(CreateViewPropertiesState<ArithmeticViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, SeasonalAdjustmentViewProperties>("SeasonalAdjustment", new PartialInjectionConstructor(CreateViewPropertiesState<SeasonalAdjustmentViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, SeasonalAdjustmentX13ViewProperties>("SeasonalAdjustmentX13", new PartialInjectionConstructor(CreateViewPropertiesState<SeasonalAdjustmentX13ViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, LagViewProperties>("Lag", new PartialInjectionConstructor(CreateViewPropertiesState<LagViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, RebaseViewProperties>("Rebase", new PartialInjectionConstructor(CreateViewPropertiesState<RebaseViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, ArimaViewProperties>("ARIMA", new PartialInjectionConstructor(CreateViewPropertiesState<ArimaViewProperties>(container)));


        // Chart, table and report views are registered without a settings-state argument. Several
        // keys map to the same class: TimeChart and CategoryChart both resolve
        // AnalyticsCalendarChartViewModel. No lifetime manager is given, so Unity's default
        // transient lifetime applies and each resolve builds a new instance.
        container.RegisterType<IAnalysisViewModel, AnalyticsCalendarChartViewModel>("TimeChart");
        container.RegisterType<IAnalysisViewModel, AnalyticsCalendarChartViewModel>("CategoryChart");
        container.RegisterType<IAnalysisViewModel, AnalyticsScatterChartViewModel>("ScatterChart");
        container.RegisterType<IAnalysisViewModel, AnalyticsScatterChartViewModel>("OrdinalScatterChart");
        container.RegisterType<IAnalysisViewModel, TableViewProperties>("Table");
        container.RegisterType<IAnalysisViewModel, TableViewProperties>("OrdinalTable");
        container.RegisterType<IAnalysisViewModel, ReportViewProperties>("Report");
        container.RegisterType<IAnalysisViewModel, SeriesMatrixViewProperties>("MatrixTable");

        // The ordinal bar and pie charts use their own view model classes, unlike the ordinal
        // scatter chart and table, which reuse the non-ordinal types.
        container.RegisterType<IAnalysisViewModel, AnalyticsCalendarBarChartViewModel>("OrdinalBarChart");
        container.RegisterType<IAnalysisViewModel, AnalyticsCalendarPieChartViewModel>("OrdinalPieChart");

        // The index builder gets persisted state like the analysis operations above.
        container.RegisterType<IAnalysisViewModel, IndexBuilderViewProperties>("IndexBuilder", new PartialInjectionConstructor(CreateViewPropertiesState<IndexBuilderViewProperties>(container)));
        // The fully qualified name is needed here because TransposeViewProperties lives in the
        // Documents.Transpose namespace, which has no using directive. No state argument is
        // passed.
        container.RegisterType<IAnalysisViewModel, Belnetor.MainApp.Documents.Transpose.TransposeViewProperties>("Transpose");

        // This is registered as its own concrete type, not as a named IAnalysisViewModel, so it is
        // resolved by type. The three-type overload uses ListsViewPropertiesState as both the
        // service and the implementation. The ResolvedParameter is therefore typed
        // ListsViewPropertiesState and named "ListsViewProperties".
        container.RegisterType<ListsViewProperties>(new PartialInjectionConstructor(CreateViewPropertiesState<ListsViewPropertiesState, ListsViewPropertiesState, ListsViewProperties>(container)));
        // The report generator key maps to a placeholder class and gets no settings state.
        container.RegisterType<IAnalysisViewModel, SeriesReportGeneratorViewPropertiesPlaceholder>("SeriesReportGenerator");

        container.RegisterType<IAnalysisViewModel, CorrelationViewProperties>("Correlation", new PartialInjectionConstructor(CreateViewPropertiesState<CorrelationViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, SliceViewProperties>("Slice", new PartialInjectionConstructor(CreateViewPropertiesState<SliceViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, ScalarViewProperties>("Scalar", new PartialInjectionConstructor(CreateViewPropertiesState<ScalarViewProperties>(container)));
        // Scalar2 uses its own state type instead of the shared AnalysisViewPropertiesState,
        // registered under the name "Scalar2ViewProperties".
        container.RegisterType<IAnalysisViewModel, Scalar2ViewProperties>("Scalar2", new PartialInjectionConstructor(CreateViewPropertiesState<Scalar2ViewPropertiesState, Scalar2ViewPropertiesState, Scalar2ViewProperties>(container))); // This handles the settings for Scalar2

        // The resolve key "Sorting" differs from the class name. The persisted state still follows
        // the class name: SortViewPropertiesState.
        container.RegisterType<IAnalysisViewModel, SortViewProperties>("Sorting", new PartialInjectionConstructor(CreateViewPropertiesState<SortViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, CovariationViewProperties>("Covariation", new PartialInjectionConstructor(CreateViewPropertiesState<CovariationViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, CrossSectionViewProperties>("CrossSection", new PartialInjectionConstructor(CreateViewPropertiesState<CrossSectionViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, ForecastViewProperties>("Forecast", new PartialInjectionConstructor(CreateViewPropertiesState<ForecastViewProperties>(container)));
        // Formula, like Scalar2 and Lists, uses a dedicated state type as both the service and the
        // implementation.
        container.RegisterType<IAnalysisViewModel, FormulaViewProperties>("Formula", new PartialInjectionConstructor(CreateViewPropertiesState<FormulaViewPropertiesState, FormulaViewPropertiesState, FormulaViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, FrequencyConversionViewProperties>("FrequencyConversion", new PartialInjectionConstructor(CreateViewPropertiesState<FrequencyConversionViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, YieldCurveViewProperties>("YieldCurve", new PartialInjectionConstructor(CreateViewPropertiesState<YieldCurveViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, ZeroRateViewProperties>("ZeroRate", new PartialInjectionConstructor(CreateViewPropertiesState<ZeroRateViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, MyCalculatedSeriesViewProperties>("MyCalculatedSeries", new PartialInjectionConstructor(CreateViewPropertiesState<MyCalculatedSeriesViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, Statistics2ViewProperties>("Statistics2", new PartialInjectionConstructor(CreateViewPropertiesState<Statistics2ViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, DetrendViewProperties>("Detrend", new PartialInjectionConstructor(CreateViewPropertiesState<DetrendViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, CrossVarianceViewProperties>("CrossVariance", new PartialInjectionConstructor(CreateViewPropertiesState<CrossVarianceViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, HistogramViewProperties>("Histogram", new PartialInjectionConstructor(CreateViewPropertiesState<HistogramViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, RollingRegressionViewProperties>("RollingRegression", new PartialInjectionConstructor(CreateViewPropertiesState<RollingRegressionViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, PrincipalComponentViewProperties>("PrincipalComponent", new PartialInjectionConstructor(CreateViewPropertiesState<PrincipalComponentViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, RollingPrincipalComponentViewProperties>("RollingPrincipalComponent", new PartialInjectionConstructor(CreateViewPropertiesState<RollingPrincipalComponentViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, MacroOutputAnalysisViewProperties>("MacroOutputAnalysis", new PartialInjectionConstructor(CreateViewPropertiesState<MacroOutputAnalysisViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, UnitRootTestViewProperties>("UnitRootTest", new PartialInjectionConstructor(CreateViewPropertiesState<UnitRootTestViewProperties>(container)));
        container.RegisterType<IAnalysisViewModel, VectorAutoregressionViewProperties>("VectorAutoregression", new PartialInjectionConstructor(CreateViewPropertiesState<VectorAutoregressionViewProperties>(container)));

        // Register the Range Paint dialog
        settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(typeof(RangePaintDialogViewModel).Name, true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\RangePaintDialog"));

        // The forecast editor window gets a default size of 700 high by 500 wide in the settings
        // dictionary. It is keyed by the short type name, the same way as the range paint dialog
        // above.
        settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(typeof(ForecastEditorViewModel).Name, true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\ForecastEditorDialog"),
            new Dictionary<string, object>()
            {
                {"Height", 700.0d},
                {"Width", 500.0d}
            });
        // Binds each dialog view model to its window, so requesting IDialogView for that view
        // model produces the matching dialog.
        container.RegisterType<IDialogView<ForecastEditorViewModel>, ForecastEditorDialog>();
        container.RegisterType<IDialogView<RangePaintDialogViewModel>, RangePaintDialog>();

        // Register Add Multiple Operations Dialog
        container.RegisterType<IDialogView<Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels.AddMultipleOperationsViewModel>, Belnetor.MainApp.Modules.AnalyticsActivity.Views.AddMultipleOperationsView>();

        // The graph layout dialog defaults to 600 high by 800 wide.
        settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(typeof(GraphLayoutViewModel).Name, true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\GraphLayoutDialog"),
            new Dictionary<string, object>()
            {
                {"Height", 600.0d},
                {"Width", 800.0d}
            });
        // Binds the graph layout view model to ChartLayoutDialog, the chart layout dialog imported
        // through the WpfClient.Chart using directive.
        container.RegisterType<IDialogView<GraphLayoutViewModel>, ChartLayoutDialog>();

        // FullName is used because the BarChart and PieChart namespaces each declare a
        // ChartLayoutViewModel. With Name, both would produce the key "ChartLayoutViewModel" and
        // share one window-position setting.
        settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(typeof(ZallaRen.WpfClient.BarChart.ChartLayoutViewModel).FullName, true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\BarChartLayoutDialog"),
            new Dictionary<string, object>()
            {
                {"Height", 600.0d},
                {"Width", 800.0d}
            });
        // The bar chart layout view model and dialog are fully qualified to keep them apart from
        // the same-named chart and pie chart types.
        container.RegisterType<IDialogView<ZallaRen.WpfClient.BarChart.ChartLayoutViewModel>, ZallaRen.WpfClient.BarChart.ChartLayoutDialog>();

        settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(typeof(ZallaRen.WpfClient.PieChart.ChartLayoutViewModel).FullName, true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\PieChartLayoutDialog"),
            new Dictionary<string, object>()
            {
                {"Height", 600.0d},
                {"Width", 800.0d}
            });
        // Same binding for the pie chart variant, again fully qualified.
        container.RegisterType<IDialogView<ZallaRen.WpfClient.PieChart.ChartLayoutViewModel>, ZallaRen.WpfClient.PieChart.ChartLayoutDialog>();

        // SeriesListInputViewProperties
        container.RegisterType<SeriesListInputViewProperties, SeriesListInputViewProperties>(new PartialInjectionConstructor(CreateViewPropertiesState<SeriesListInputViewProperties>(container)));
        // The embedded series view is also resolved by concrete type, with state under
        // "SeriesListEmbeddedSeriesViewProperties".
        container.RegisterType<SeriesListEmbeddedSeriesViewProperties>(new PartialInjectionConstructor(CreateViewPropertiesState<SeriesListEmbeddedSeriesViewProperties>(container)));

        // The my-lists browser state is registered with a single type argument and no name. Its
        // registry path comes out as AnalyticsActivity\MyListsBrowserState.
        container.RegisterRegistrySettings<MyListsViewModelState>(
            new ContainerControlledLifetimeManager(), true,
            CreateSettingsRegistryKey("MyListsBrowserState"));

        // The edit rules dialog defaults to 400 by 400 and uses FullName, as the other
        // BarChart-namespace dialog does.
        settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(typeof(ZallaRen.WpfClient.BarChart.EditRulesDialogViewModel).FullName, true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\EditRulesDialog"),
            new Dictionary<string, object>()
            {
                {"Height", 400.0d},
                {"Width", 400.0d}
            });
        container.RegisterType<IDialogView<ZallaRen.WpfClient.BarChart.EditRulesDialogViewModel>, ZallaRen.WpfClient.BarChart.EditRulesDialog>();
    }

    /// <summary>
    /// Builds a registry path under MainApp with AnalyticsActivity\ in front of the given name. For
    /// example, "X" becomes AnalyticsActivity\X. It is internal, so other classes in the assembly
    /// can place their settings in the same area.
    /// </summary>
    internal static string CreateSettingsRegistryKey(string name)
    {
        return RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\" + name);
    }

    /// <summary>
    /// The default overload: the state is exposed as IViewPropertiesState and implemented by
    /// AnalysisViewPropertiesState. All single-type-argument calls in Register therefore share this
    /// one state class and differ only in the registration name and registry key.
    /// </summary>
    private static ResolvedParameter<IViewPropertiesState> CreateViewPropertiesState<TView>(IUnityContainer container)
    {
        return CreateViewPropertiesState<IViewPropertiesState, AnalysisViewPropertiesState, TView>(container);
    }

    /// <summary>
    /// The constraint requires TTo to derive from SettingsViewModel and to implement TFrom, so the
    /// registered implementation can stand in for the requested service type.
    /// </summary>
    private static ResolvedParameter<TFrom> CreateViewPropertiesState<TFrom, TTo, TView>(IUnityContainer container)
        where TTo : SettingsViewModel, TFrom
    {
        // Only the short class name is used. The registration name and the registry key both come
        // from it, so the namespace of TView does not affect either.
        var viewType = typeof(TView);
        // Registers TTo for TFrom under the view's name, with a
        // ContainerControlledLifetimeManager, which in Unity keeps one instance per container. For
        // ArimaViewProperties, the name is "ArimaViewProperties" and the path is
        // AnalyticsActivity\ArimaViewPropertiesState.
        container.RegisterRegistrySettings<TFrom, TTo>(viewType.Name,
            new ContainerControlledLifetimeManager(), true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\" + viewType.Name + "State"));
        // The returned parameter points at the same name just registered. Without the name, Unity
        // would resolve the default unnamed TFrom registration instead of this view's state.
        return new ResolvedParameter<TFrom>(viewType.Name);
    }
}
