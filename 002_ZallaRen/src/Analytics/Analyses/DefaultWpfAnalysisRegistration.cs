/*
 * Registers six named chart analyses in a Unity container on top of the default analyses. Each
 * name maps to both an IAnalysis implementation type and a single shared IAnalysisInformation
 * object, so a caller can look up the metadata and the analysis by the same string.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Analyses.PieChart;
using ZallaRen.Analytics.Analyses.TimeChart;
using Unity;
using Unity.Injection;
using Unity.Extension;

namespace ZallaRen.Analytics.Analyses
{
    public static class DefaultWpfAnalysisRegistration
    {
        public static void Register(IUnityContainer container)
        {
            // This runs first, so any name reused below replaces the default mapping, because
            // Unity keeps the last registration for a given interface and name.
            DefaultAnalysisRegistration.Register(container);

            // Unity's default transient lifetime means every resolve of this name builds a new
            // presentation.
            container.RegisterType<IAnalysis, TimeChartPresentation>("TimeChart");
            container.RegisterInstance<IAnalysisInformation>("TimeChart", TimeChartPresentationInformation.Instance);

            container.RegisterType<IAnalysis, CategoryChartPresentation>("CategoryChart");
            container.RegisterInstance<IAnalysisInformation>("CategoryChart", CategoryChartPresentationInformation.Instance);
   
            container.RegisterType<IAnalysis, ScatterChartPresentation>("ScatterChart");
            container.RegisterInstance<IAnalysisInformation>("ScatterChart", ScatterChartPresentationInformation.Instance);

            container.RegisterType<IAnalysis, OrdinalScatterChartPresentation>("OrdinalScatterChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalScatterChart", OrdinalScatterChartPresentationInformation.Instance);

            // The metadata for the bar and pie entries comes from a static member on the
            // presentation class itself.
            container.RegisterType<IAnalysis, CategoryBarChartPresentation>("OrdinalBarChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalBarChart", CategoryBarChartPresentation.CategoryBarChartPresentationInformation);

            container.RegisterType<IAnalysis, CategoryPieChartPresentation>("OrdinalPieChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalPieChart", CategoryPieChartPresentation.CategoryPieChartPresentationInformation);

        }
    }
}
