/*
 * Fills a Unity container with the built-in analyses. Each analysis is registered twice under one
 * shared string key: once as a type that implements IAnalysis, and once as a fixed
 * IAnalysisInformation object read from a static member of that analysis class. Because both
 * registrations use the same key, a caller can fetch an analysis and its information by a single
 * name. A few shared services are registered alongside them, some with one instance per container.
 * Register does not call RegisterMyCalculatedSeries, so a host that wants that presentation must
 * call both methods.
 */
using ZallaRen.Analytics.Analyses.Aggregate;
using ZallaRen.Analytics.Analyses.Arithmetic;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Analyses.Correlation;
using ZallaRen.Analytics.Analyses.Covariation;
using ZallaRen.Analytics.Analyses.CrossSection;
using ZallaRen.Analytics.Analyses.CrossVariance;
using ZallaRen.Analytics.Analyses.Detrend;
using ZallaRen.Analytics.Analyses.Formula;
using ZallaRen.Analytics.Analyses.FrequencyConversion;
using ZallaRen.Analytics.Analyses.Forecast;
using ZallaRen.Analytics.Analyses.Histogram;
using ZallaRen.Analytics.Analyses.IndexBuilder;
using ZallaRen.Analytics.Analyses.Lag;
using ZallaRen.Analytics.Analyses.MacroOutputPresentation;
using ZallaRen.Analytics.Analyses.MyCalculatedSeries;
using ZallaRen.Analytics.Analyses.PieChart;
using ZallaRen.Analytics.Analyses.PrincipalComponent;
using ZallaRen.Analytics.Analyses.Performance;
using ZallaRen.Analytics.Analyses.RateOfChange;
using ZallaRen.Analytics.Analyses.Rebase;
using ZallaRen.Analytics.Analyses.Regression;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Analyses.RollingRegression;
using ZallaRen.Analytics.Analyses.RollingPrincipalComponent;
using ZallaRen.Analytics.Analyses.Scalar;
using ZallaRen.Analytics.Analyses.Scalar2;
using ZallaRen.Analytics.Analyses.SeasonalAdjustment;
using ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Analyses.SeriesMatrix;
using ZallaRen.Analytics.Analyses.SeriesReportGenerator;
using ZallaRen.Analytics.Analyses.SeriesTable;
using ZallaRen.Analytics.Analyses.Slice;
using ZallaRen.Analytics.Analyses.Smoothing;
using ZallaRen.Analytics.Analyses.Sort;
using ZallaRen.Analytics.Analyses.Statistics;
using ZallaRen.Analytics.Analyses.Statistics2;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Analyses.Transpose;
using ZallaRen.Analytics.Analyses.UnitRootTest;
using ZallaRen.Analytics.Analyses.VectorAutoregression;
using ZallaRen.Analytics.Analyses.YieldCurve;
using ZallaRen.Analytics.Analyses.ZeroRate;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.DataSeries;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Static class to register default IAnalyses and their corresponding Information objects for Unity containers.
    /// </summary>
    public static class DefaultAnalysisRegistration
    {
        /// <summary>
        /// Adds every default registration to the given container and returns nothing. The named
        /// IAnalysis mappings use RegisterType with no lifetime manager, so they get Unity's
        /// default transient lifetime and each resolve builds a new analysis object. The
        /// information objects, by contrast, are single instances that the container hands back as
        /// registered. Unity replaces an earlier registration of the same type and name. So if this
        /// runs after another module that uses one of these keys, it overrides that module's entry;
        /// if it runs first, the other module's entry wins.
        /// </summary>
        public static void Register(IUnityContainer container)
        {
            // This is an unnamed default mapping, so it is what a plain resolve of
            // ISeriesListProcessor returns. Unity builds dependencies at resolve time, so where
            // this call sits among the others does not matter.
            container.RegisterType<ISeriesListProcessor, SeriesListProcessor>();
            // The string key is the lookup name, not the class name. Renaming it breaks any lookup
            // that uses the old name, and it must stay equal to the key of the matching
            // information registration on the next line.
            container.RegisterType<IAnalysis, SeriesListAnalysis>("SeriesList");
            // The static member is read once, here. The object it yields at that moment is what
            // every later resolve of this name returns.
            container.RegisterInstance<IAnalysisInformation>("SeriesList", SeriesListAnalysis.SeriesListAnalysisInformation);

            container.RegisterType<IAnalysis, RateOfChangeAnalysis>("RateOfChange");
            container.RegisterInstance<IAnalysisInformation>("RateOfChange", RateOfChangeAnalysis.RateOfChangeAnalysisInformation);

            container.RegisterType<IAnalysis, SmoothingAnalysis>("Smoothing");
            container.RegisterInstance<IAnalysisInformation>("Smoothing", SmoothingAnalysis.SmoothingAnalysisInformation);

            container.RegisterType<IAnalysis, ForecastAnalysis>("Forecast");
            container.RegisterInstance<IAnalysisInformation>("Forecast", ForecastAnalysis.ForecastAnalysisInformation);

            container.RegisterType<IAnalysis, StatisticsAnalysis>("Statistics");
            container.RegisterInstance<IAnalysisInformation>("Statistics", StatisticsAnalysis.StatisticsAnalysisInformation);

            container.RegisterType<IAnalysis, RegressionAnalysis>("Regression");
            container.RegisterInstance<IAnalysisInformation>("Regression", RegressionAnalysis.RegressionAnalysisInformation);

            container.RegisterType<IAnalysis, PerformanceAnalysis>("Performance");
            container.RegisterInstance<IAnalysisInformation>("Performance", PerformanceAnalysis.PerformanceAnalysisInformation);

            container.RegisterType<IAnalysis, LagAnalysis>("Lag");
            container.RegisterInstance<IAnalysisInformation>("Lag", LagAnalysis.LagAnalysisInformation);

            container.RegisterType<IAnalysis, RebaseAnalysis>("Rebase");
            container.RegisterInstance<IAnalysisInformation>("Rebase", RebaseAnalysis.RebaseAnalysisInformation);

            container.RegisterType<IAnalysis, CorrelationAnalysis>("Correlation");
            container.RegisterInstance<IAnalysisInformation>("Correlation", CorrelationAnalysis.CorrelationAnalysisInformation);

            container.RegisterType<IAnalysis, CovariationAnalysis>("Covariation");
            container.RegisterInstance<IAnalysisInformation>("Covariation", CovariationAnalysis.CovariationAnalysisInformation);

            // ContainerControlledLifetimeManager keeps one ScalarSortSpecificationSource per
            // container. Every resolve of this interface from the container shares that instance
            // and any state it holds.
            container.RegisterType<IScalarSortSpecificationSource, ScalarSortSpecificationSource>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAnalysis, ScalarAnalysis>("Scalar");
            container.RegisterInstance<IAnalysisInformation>("Scalar", ScalarAnalysis.ScalarAnalysisInformation);

            // The type is written with its namespace prefix, Scalar2.Scalar2Analysis, while the
            // information member on the next line uses the short name; both refer to the same
            // class.
            container.RegisterType<IAnalysis, Scalar2.Scalar2Analysis>("Scalar2");
            container.RegisterInstance<IAnalysisInformation>("Scalar2", Scalar2Analysis.Scalar2AnalysisInformation);

            container.RegisterType<IAnalysis, SliceAnalysis>("Slice");
            container.RegisterInstance<IAnalysisInformation>("Slice", SliceAnalysis.SliceAnalysisInformation);

            // From here on several keys differ from their class names: TimeChart, Table,
            // OrdinalBarChart, OrdinalPieChart, Sorting and MatrixTable. Callers find these
            // analyses by key, so when renaming either a class or a key, keep both halves of each
            // pair in step.
            container.RegisterType<IAnalysis, DefaultTimeChartPresentation>("TimeChart");
            container.RegisterInstance<IAnalysisInformation>("TimeChart", DefaultTimeChartPresentation.TimeChartPresentationInformation);

            container.RegisterType<IAnalysis, DefaultCategoryChartPresentation>("CategoryChart");
            container.RegisterInstance<IAnalysisInformation>("CategoryChart", DefaultCategoryChartPresentation.CategoryChartPresentationInformation);

            container.RegisterType<IAnalysis, DefaultScatterChartPresentation>("ScatterChart");
            container.RegisterInstance<IAnalysisInformation>("ScatterChart", DefaultScatterChartPresentation.ScatterChartPresentationInformation);

            container.RegisterType<IAnalysis, DefaultOrdinalScatterChartPresentation>("OrdinalScatterChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalScatterChart", DefaultOrdinalScatterChartPresentation.OrdinalScatterChartPresentationInformation);

            // The key says OrdinalBarChart but the class is DefaultCategoryBarChartPresentation,
            // and its information comes from that class's CategoryBarChartPresentationInformation
            // member.
            container.RegisterType<IAnalysis, DefaultCategoryBarChartPresentation>("OrdinalBarChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalBarChart", DefaultCategoryBarChartPresentation.CategoryBarChartPresentationInformation);

            // As with the bar chart above, the OrdinalPieChart key maps to the category pie chart
            // class and that class's own information member.
            container.RegisterType<IAnalysis, DefaultCategoryPieChartPresentation>("OrdinalPieChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalPieChart", DefaultCategoryPieChartPresentation.CategoryPieChartPresentationInformation);

            container.RegisterType<IAnalysis, AggregateAnalysis>("Aggregate");
            container.RegisterInstance<IAnalysisInformation>("Aggregate", AggregateAnalysis.AggregateAnalysisInformation);

            container.RegisterType<IAnalysis, CrossSectionAnalysis>("CrossSection");
            container.RegisterInstance<IAnalysisInformation>("CrossSection", CrossSectionAnalysis.CrossSectionAnalysisInformation);

            container.RegisterType<IAnalysis, IndexBuilderAnalysis>("IndexBuilder");
            container.RegisterInstance<IAnalysisInformation>("IndexBuilder", IndexBuilderAnalysis.IndexBuilderAnalysisInformation);

            container.RegisterType<IAnalysis, ArithmeticAnalysis>("Arithmetic");
            container.RegisterInstance<IAnalysisInformation>("Arithmetic", ArithmeticAnalysis.ArithmeticAnalysisInformation);

            container.RegisterType<IAnalysis, SeasonalAdjustmentAnalysis>("SeasonalAdjustment");
            container.RegisterInstance<IAnalysisInformation>("SeasonalAdjustment", SeasonalAdjustmentAnalysis.SeasonalAdjustmentAnalysisInformation);

            container.RegisterType<IAnalysis, SeasonalAdjustmentX13Analysis>("SeasonalAdjustmentX13");
            container.RegisterInstance<IAnalysisInformation>("SeasonalAdjustmentX13", SeasonalAdjustmentX13Analysis.SeasonalAdjustmentX13AnalysisInformation);

            // TimeSeriesTablePresentation and OrdinalSeriesTablePresentation both expose a member
            // named TablePresentationInformation. Each pair reads it from its own class, under the
            // separate keys "Table" and "OrdinalTable".
            container.RegisterType<IAnalysis, TimeSeriesTablePresentation>("Table");
            container.RegisterInstance<IAnalysisInformation>("Table", TimeSeriesTablePresentation.TablePresentationInformation);

            container.RegisterType<IAnalysis, OrdinalSeriesTablePresentation>("OrdinalTable");
            container.RegisterInstance<IAnalysisInformation>("OrdinalTable", OrdinalSeriesTablePresentation.TablePresentationInformation);

            container.RegisterType<IAnalysis, SeriesReportGeneratorAnalysis>("SeriesReportGenerator");
            container.RegisterInstance<IAnalysisInformation>("SeriesReportGenerator", SeriesReportGeneratorAnalysis.SeriesReportGeneratorAnalysisInformation);

            container.RegisterType<IAnalysis, ReportPresentation>("Report");
            container.RegisterInstance<IAnalysisInformation>("Report", ReportPresentation.ReportPresentationInformation);

            container.RegisterType<IAnalysis, FormulaAnalysis>("Formula");
            container.RegisterInstance<IAnalysisInformation>("Formula", FormulaAnalysis.FormulaAnalysisInformation);

            container.RegisterType<IAnalysis, FrequencyConversionAnalysis>("FrequencyConversion");
            container.RegisterInstance<IAnalysisInformation>("FrequencyConversion", FrequencyConversionAnalysis.FrequencyConversionAnalysisInformation);

            container.RegisterType<IAnalysis, YieldCurveAnalysis>("YieldCurve");
            container.RegisterInstance<IAnalysisInformation>("YieldCurve", YieldCurveAnalysis.YieldCurveAnalysisInformation);

            container.RegisterType<IAnalysis, ZeroRateAnalysis>("ZeroRate");
            container.RegisterInstance<IAnalysisInformation>("ZeroRate", ZeroRateAnalysis.ZeroRateAnalysisInformation);

            // This registers a single ExchangeRateProvider per container under no name, so every
            // resolve of IExchangeRateProvider from this container gets the same object.
            container.RegisterType<IExchangeRateProvider, ExchangeRateProvider>(new ContainerControlledLifetimeManager());

            // On Statistics2Analysis the information member is named
            // StatisticsAnalysisInformation, not Statistics2AnalysisInformation. The "Statistics2"
            // key keeps this entry apart from the "Statistics" entry above.
            container.RegisterType<IAnalysis, Statistics2Analysis>("Statistics2");
            container.RegisterInstance<IAnalysisInformation>("Statistics2", Statistics2Analysis.StatisticsAnalysisInformation);

            container.RegisterType<IAnalysis, DetrendAnalysis>("Detrend");
            container.RegisterInstance<IAnalysisInformation>("Detrend", DetrendAnalysis.DetrendAnalysisInformation);

            container.RegisterType<IAnalysis, CrossVarianceAnalysis>("CrossVariance");
            container.RegisterInstance<IAnalysisInformation>("CrossVariance", CrossVarianceAnalysis.CrossVarianceAnalysisInformation);

            container.RegisterType<IAnalysis, SortAnalysis>("Sorting");
            container.RegisterInstance<IAnalysisInformation>("Sorting", SortAnalysis.SortAnalysisInformation);

            // The key MatrixTable resolves to SeriesMatrixPresentation, and its information comes
            // from that class's MatrixPresentationInformation member.
            container.RegisterType<IAnalysis, SeriesMatrixPresentation>("MatrixTable");
            container.RegisterInstance<IAnalysisInformation>("MatrixTable", SeriesMatrixPresentation.MatrixPresentationInformation);

            container.RegisterType<IAnalysis, HistogramAnalysis>("Histogram");
            container.RegisterInstance<IAnalysisInformation>("Histogram", HistogramAnalysis.HistogramAnalysisInformation);

            container.RegisterType<IAnalysis, RollingRegressionAnalysis>("RollingRegression");
            container.RegisterInstance<IAnalysisInformation>("RollingRegression", RollingRegressionAnalysis.RollingRegressionAnalysisInformation);

            container.RegisterType<IAnalysis, PrincipalComponentAnalysis>("PrincipalComponent");
            container.RegisterInstance<IAnalysisInformation>("PrincipalComponent", PrincipalComponentAnalysis.PrincipalComponentAnalysisInformation);

            container.RegisterType<IAnalysis, VectorAutoregressionAnalysis>("VectorAutoregression");
            container.RegisterInstance<IAnalysisInformation>("VectorAutoregression", VectorAutoregressionAnalysis.VectorAutoregressionAnalysisInformation);

            container.RegisterType<IAnalysis, UnitRootTestAnalysis>("UnitRootTest");
            container.RegisterInstance<IAnalysisInformation>("UnitRootTest", UnitRootTestAnalysis.UnitRootTestAnalysisInformation);

            container.RegisterType<IAnalysis, RollingPrincipalComponentAnalysis>("RollingPrincipalComponent");
            // This class and MacroOutputAnalysis below expose their information through a member
            // called Information, rather than the class-prefixed names the other analyses use.
            container.RegisterInstance<IAnalysisInformation>("RollingPrincipalComponent", RollingPrincipalComponentAnalysis.Information);

            container.RegisterType<IAnalysis, MacroOutputAnalysis>("MacroOutputAnalysis");
            container.RegisterInstance<IAnalysisInformation>("MacroOutputAnalysis", MacroOutputAnalysis.Information);

            container.RegisterType<IAnalysis, TransposeAnalysis>("Transpose");
            container.RegisterInstance<IAnalysisInformation>("Transpose", TransposeAnalysis.TransposeAnalysisInformation);

            // The main application's ARIMA view is registered under the same key ("ARIMA").
            container.RegisterType<IAnalysis, Arima.ArimaAnalysis>(WellKnownAnalysisNames.Arima);
            // The key comes from WellKnownAnalysisNames.Arima rather than a string literal. Unity
            // keeps only the last registration for a given type and name, so if another
            // registration uses this key, whichever runs later decides which ARIMA analysis and
            // which information object the key resolves to.
            container.RegisterInstance<IAnalysisInformation>(WellKnownAnalysisNames.Arima, Arima.ArimaAnalysis.ArimaAnalysisInformation);

            // These are unnamed shared services resolved by interface. The three interface
            // mappings in this group are transient, so each resolve builds a new instance.
            container.RegisterType<IRecordFactory, RecordFactory>();
            container.RegisterType<IDynamicTextProcessor, DynamicTextProcessor>();
            // This registers the concrete DynamicTextProvider class itself, not an interface, as
            // one instance per container. Code shares that instance only when it resolves by the
            // class type.
            container.RegisterSingleton<DynamicTextProvider>();
            container.RegisterType<IDynamicTextConverter, DynamicTextConverter>();
        }
        
        /// <summary>
        /// Adds only the MyCalculatedSeries presentation and does not depend on Register, so it can
        /// be called before or after it. A container that only receives Register has no
        /// "MyCalculatedSeries" entry.
        /// </summary>
        public static void RegisterMyCalculatedSeries(IUnityContainer container)
        {
            // This uses the same pairing rule as Register: the key on this line and on the next
            // line must match for the analysis and its information to be found under one name.
            container.RegisterType<IAnalysis, MyCalculatedSeriesPresentation>("MyCalculatedSeries");
            container.RegisterInstance<IAnalysisInformation>("MyCalculatedSeries", MyCalculatedSeriesPresentation.MySeriesPresentationInformation);
        }
        
    }
}
