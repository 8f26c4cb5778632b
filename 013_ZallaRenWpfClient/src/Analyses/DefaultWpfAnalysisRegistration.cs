/*
 * Sets up a Unity container with the shared analyses and then with six WPF chart presentations.
 * Each chart is registered twice under one key: as a named IAnalysis type mapping, and as a named
 * IAnalysisInformation instance taken from a static member of the presentation class. Resolving
 * either interface by that key therefore gives the matching presentation or its description.
 */
using ZallaRen.Analytics.Analyses;
using Unity;
using Unity.Injection;
using ZallaRen.WpfClient.Analyses.TimeChart;
using ZallaRen.WpfClient.Analyses.BarChart;
using ZallaRen.WpfClient.Analyses.PieChart;

namespace ZallaRen.WpfClient.Analyses
{
    public static class DefaultWpfAnalysisRegistration
    {
        public static void Register(IUnityContainer container)
        {
            // Runs first. In Unity a later registration under the same type and name replaces an
            // earlier one, so the mappings added below take effect for any key they share with the
            // shared set.
            DefaultAnalysisRegistration.Register(container);

            container.RegisterType<IAnalysis, TimeChartPresentation>("TimeChart");
            container.RegisterInstance<IAnalysisInformation>("TimeChart", TimeChartPresentation.TimeChartPresentationInformation);

            container.RegisterType<IAnalysis, CategoryChartPresentation>("CategoryChart");
            container.RegisterInstance<IAnalysisInformation>("CategoryChart", CategoryChartPresentation.CategoryChartPresentationInformation);
            
            container.RegisterType<IAnalysis, ScatterChartPresentation>("ScatterChart");
            container.RegisterInstance<IAnalysisInformation>("ScatterChart", ScatterChartPresentation.ScatterChartPresentationInformation);

            container.RegisterType<IAnalysis, OrdinalScatterChartPresentation>("OrdinalScatterChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalScatterChart", OrdinalScatterChartPresentation.OrdinalScatterChartPresentationInformation);

            // These keys do not match the class names ("OrdinalBarChart" maps to
            // CategoryBarChartPresentation), so callers must resolve by the key string.
            container.RegisterType<IAnalysis, CategoryBarChartPresentation>("OrdinalBarChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalBarChart", CategoryBarChartPresentation.CategoryBarChartPresentationInformation);

            container.RegisterType<IAnalysis, CategoryPieChartPresentation>("OrdinalPieChart");
            container.RegisterInstance<IAnalysisInformation>("OrdinalPieChart", CategoryPieChartPresentation.CategoryPieChartPresentationInformation);
        }
    }
}
