namespace ZallaRen.Analytics.Providers.Excel
{
    using ZallaRen.DataSeries;
    using ZallaRen.Unity;
    using global::Unity;
    using global::Unity.Lifetime;

    /// <summary>
    /// Registration of default data transform and series provider for installers.
    /// </summary>
    public static class DefaultExcelProviderRegistration
    {
        /// <summary>
        /// The Excel data source configuration key.
        /// </summary>
        public const string ExcelConfigurationKey = @"InhouseData\ExcelDefinitionSetting";

        /// <summary>
        /// Registers data transforms and series providers to a unity container.
        /// </summary>
        /// <param name="container">
        /// The unity container.
        /// </param>
        public static void Register(IUnityContainer container)
        {
            // Each range type is registered under its own class name, so a stored range can be
            // resolved by the name of its type.
            container.RegisterType<ExcelDataRange, ExcelColumnRange>("ExcelColumnRange");
            container.RegisterType<ExcelDataRange, ExcelAreaRange>("ExcelAreaRange");
            container.RegisterType<ExcelDataRange, ExcelGlobalNamedRange>("ExcelGlobalNamedRange");
            container.RegisterType<ExcelDataRange, ExcelLocalNamedRange>("ExcelLocalNamedRange");

            container.RegisterType<IExcelConfigManager, ExcelConfigManager>();

            // The connection provider is registered with a container-controlled lifetime, so every
            // resolve gets the same instance.
            container.RegisterType<IConnectionProvider<ExcelSeriesDefinition>, OleDbExcelConnectionProvider>(new ContainerControlledLifetimeManager());

            // Used for ExcelSeriesManager
            container.RegisterType<IExcelSeriesDefinitionCollectionSource, ExcelSeriesDefinitionCollectionSource>(new ExternallyControlledLifetimeManagerEx());

            // Series providers are registered by name so that several providers can sit side by
            // side under the same interface.
            container.RegisterType<ISeriesProvider, ExcelSeriesProvider>("ExcelSeriesProvider");

            container.RegisterType<IExcelDateParser, ExcelDateParser>();
            container.RegisterType<IR1C1Translator, R1C1Translator>();
        }
    }
}
