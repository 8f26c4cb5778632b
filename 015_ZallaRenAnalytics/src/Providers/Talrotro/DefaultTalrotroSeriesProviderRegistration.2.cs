using Unity;
using Unity.Injection;
using ZallaRen.Unity;

using ZallaRen.Analytics.Providers.Talrotro;

namespace ZallaRen.Analytics.Providers.Talrotro
{
    public static class DefaultTalrotroSeriesProviderRegistration
    {
        public static void Register(IUnityContainer container)
        {
            RegisterCaches(container);

            // The provider is registered under the same name as its cache, so the resolved
            // parameter picks up the named TalrotroMetaCache registration rather than an unnamed
            // one.
            container.RegisterType<DataSeries.ISeriesProvider, TalrotroSeriesProvider>(
                "TalrotroSeriesProvider",
                new PartialInjectionConstructor(new ResolvedParameter<DataSeries.IItemCache<Common.Entities.MetaAttributeCollection>>("TalrotroSeriesProvider"))
                );
        }

        public static void RegisterCaches(IUnityContainer container)
        {
            // Registered without a lifetime, so each resolve builds a new TalrotroMetaCache
            // instance.
            container.RegisterType<DataSeries.IItemCache<Common.Entities.MetaAttributeCollection>, TalrotroMetaCache>("TalrotroSeriesProvider");
        }

        public static void ScavengeCaches(IUnityContainer container)
        {
            // Resolves by the same name used at registration; an unnamed resolve would not find
            // this mapping.
            container.Resolve<DataSeries.IItemCache<Common.Entities.MetaAttributeCollection>>("TalrotroSeriesProvider").ScavengeCache();
        }
    }
}
