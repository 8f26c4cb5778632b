/*
 * Maps Analytics interfaces and the abstract Excel range type to their Excel-based implementations
 * in a Unity container. Register only adds mappings and creates nothing, so it must run before any
 * of these types are resolved.
 */
using ZallaRen.DataSeries;
using ZallaRen.Unity;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.Analytics.Providers.Excel
{
    public static class DefaultExcelProviderRegistration
    {
        public const string ExcelConfigurationKey = @"InhouseData\ExcelDefinitionSetting";

        /// <summary>
        ///   Registers Analytics provider types which use the Excel module.
        /// </summary>
        public static void Register(IUnityContainer container)
        {
            // Named registrations let a caller resolve ExcelDataRange by a name string and get the
            // matching subtype; each key here is the implementing class's own name.
            container.RegisterType<ExcelDataRange, ExcelColumnRange>("ExcelColumnRange");
            container.RegisterType<ExcelDataRange, ExcelAreaRange>("ExcelAreaRange");

            container.RegisterType<ExcelDataRange, ExcelGlobalNamedRange>("ExcelGlobalNamedRange");
            container.RegisterType<ExcelDataRange, ExcelLocalNamedRange>("ExcelLocalNamedRange");

            container.RegisterType<IExcelConfigManager, ExcelConfigManager>();

            // ContainerControlledLifetimeManager makes the container hand out one shared
            // connection provider for as long as the container lives.
            container.RegisterType<IConnectionProvider<ExcelSeriesDefinition>, OleDbExcelConnectionProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IExcelSeriesDefinitionCollectionSource, ExcelSeriesDefinitionCollectionSource>(new ExternallyControlledLifetimeManagerEx());
            container.RegisterType<ISeriesProvider, ExcelSeriesProvider>("ExcelSeriesProvider");

            // Registrations without a lifetime manager get Unity's default behaviour, a new
            // instance on each resolve.
            container.RegisterType<IExcelDateParser, ExcelDateParser>();
            container.RegisterType<IR1C1Translator, R1C1Translator>();
        }
    }
}
