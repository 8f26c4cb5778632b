using Unity;
using Unity.Injection;
using ZallaRen.Common.Configuration.Utility;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Providers;
using ZallaRen.Unity;
using ZallaRen.Entities;

namespace ZallaRen.Analytics.Providers.Talrotro
{
    public static class DefaultTalrotroSeriesProviderRegistration
    {
        public static void Register(IUnityContainer container)
        {
            RegisterCaches(container);

            // The cache parameter is resolved by the name "TalrotroSeriesProvider", so it must
            // match the name used in RegisterCaches. Otherwise the provider would receive a
            // different cache registration.
            container.RegisterType<ISeriesProvider, TalrotroSeriesProvider>("TalrotroSeriesProvider",
                new PartialInjectionConstructor(
                    new ResolvedParameter<IItemCache<MetaAttributeCollection>>("TalrotroSeriesProvider")));
        }

        public static void RegisterCaches(IUnityContainer container)
        {
            container.RegisterType<IItemCache<MetaAttributeCollection>, TalrotroMetaCache>(
                "TalrotroSeriesProvider");
        }

        /// <summary>
        /// Resolution throws if RegisterCaches has not run on this container.
        /// </summary>
        public static void ScavengeCaches(IUnityContainer container)
        {
            container.Resolve<IItemCache<MetaAttributeCollection>>("TalrotroSeriesProvider").ScavengeCache();
        }
    }

}
