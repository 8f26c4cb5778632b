using Unity;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The series of the server and the formula language's built-in and user defined functions, as every program
    /// registers them (through DefaultFrameworkRegistration): one series catalog serves the series
    /// and their revision histories; the database's series provider (its named trees) is there for a
    /// provider manager that adds it.
    /// </summary>
    public static class DefaultDataSeriesRegistration
    {
        public static void Register(IUnityContainer container)
        {
            container.RegisterSingleton<IEntityDataToSeriesConverter, EntityDataToSeriesConverter>();
            container.RegisterSingleton<SeriesCatalog>();
            container.RegisterType<ISeriesCatalog, SeriesCatalog>();
            container.RegisterType<ISeriesWithRevisionsCatalog, SeriesCatalog>();
            container.RegisterType<ISeriesSourceIdCatalog, SeriesCatalog>();
            container.RegisterSingleton<IEntityCatalog, EntityCatalog>();
            container.RegisterSingleton<ISeriesSerializer, SeriesSerializer>();
            container.RegisterSingleton<IExchangeRateCurrencyInformationDownloader, ExchangeRateCurrencyInformationDownloader>();
            container.RegisterSingleton<IExchangeRateProvider, ExchangeRateProvider>();
            container.RegisterSingleton<IBuiltInFunctionProvider, BuiltInFunctionProvider>();
            container.RegisterSingleton<IFunctionProviderSource, FunctionProviderSource>();
            container.RegisterSingleton<ISeriesProviderManagerConfiguration, SeriesProviderManagerConfiguration>();
            container.RegisterType<ISeriesProvider, Providers.DefaultDatabase.DefaultSeriesProvider>(Providers.WellKnownProviderNames.DefaultSeriesProvider);
            container.RegisterSingleton<IHolidayRegressorInformationDownloader, HolidayRegressorInformationDownloader>();
            container.RegisterSingleton<IHolidayRegressorInformationProvider, HolidayRegressorInformationProvider>();
        }

        /// <summary>
        /// The series catalogs keep no memory cache of their own: the entities that they read are
        /// held in the communication layer's data cache, which DefaultCommunicationRegistration
        /// scavenges. Nothing is left to scavenge here.
        /// </summary>
        public static void ScavengeCaches(IUnityContainer container)
        {
        }
    }
}
