/*
 * Adds six chart presentations to a Unity container after the default analyses. Each chart is
 * registered twice under one name: as an IAnalysis type mapping and as an IAnalysisInformation
 * instance. Resolving both interfaces with that name gives the matching implementation and its
 * descriptor, so the two strings in each pair must stay identical.
 */
using ZallaRen.AnalyticsProperties;
namespace ZallaRen.Analytics.Analyses
{
    using global::ZallaRen.Analytics.Analyses.BarChart;
    using global::ZallaRen.Analytics.Analyses.PieChart;
    using global::ZallaRen.Analytics.Analyses.TimeChart;
    using global::ZallaRen.AnalyticsProperties;
    using global::ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using global::Unity;

    public static class DefaultWpfAnalysisRegistration
    {
        public static void Register(IUnityContainer container)
        {
            // This call runs first, so any same-named mapping it makes is replaced by the ones
            // below, because Unity keeps the latest registration for each type and name.
            DefaultAnalysisRegistration.Register(container);

            container.RegisterType<IAnalysis, TimeChartPresentation>("TimeChart");
            // The cast makes the instance register under IAnalysisInformation rather than under
            // its concrete type. Without it, resolving IAnalysisInformation by name would not find
            // it.
            container.RegisterInstance("TimeChart", (IAnalysisInformation)TimeChartPresentationInformation.Instance);

            container.RegisterType<IAnalysis, CategoryChartPresentation>("CategoryChart");
            container.RegisterInstance("CategoryChart", (IAnalysisInformation)CategoryChartPresentationInformation.Instance);

            container.RegisterType<IAnalysis, ScatterChartPresentation>("ScatterChart");
            container.RegisterInstance("ScatterChart", (IAnalysisInformation)ScatterChartPresentationInformation.Instance);

            container.RegisterType<IAnalysis, OrdinalScatterChartPresentation>("OrdinalScatterChart");
            container.RegisterInstance("OrdinalScatterChart", (IAnalysisInformation)OrdinalScatterChartPresentationInformation.Instance);

            container.RegisterType<IAnalysis, CategoryBarChartPresentation>("OrdinalBarChart");
            container.RegisterInstance("OrdinalBarChart", (IAnalysisInformation)CategoryBarChartPresentation.CategoryBarChartPresentationInformation);

            container.RegisterType<IAnalysis, CategoryPieChartPresentation>("OrdinalPieChart");
            container.RegisterInstance("OrdinalPieChart", (IAnalysisInformation)CategoryPieChartPresentation.CategoryPieChartPresentationInformation);
        }
    }
}
