/*
 * Registers the list catalog and its item cache with a Unity container. It also offers helpers
 * that scavenge or clear that cache through the container.
 */
using Unity;
using ZallaRen.Common.Configuration.Utility;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.OracleService;
using ZallaRen.Communication.SqlServerService;
using ZallaRen.DataSeries;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Unity;

namespace ZallaRen.Analytics.Lists
{
    public static class DefaultListsRegistration
    {
        public static void Register(IUnityContainer container)
        {
            RegisterCaches(container);

            container.RegisterType<IMyListCatalog, MyListCatalog>();
        }

        public static void RegisterCaches(IUnityContainer container)
        {
            // The cache is registered as a singleton, so every resolve of it, including those in
            // ScavengeCaches and ClearCache, acts on one shared instance.
            container.RegisterSingleton<IItemCache<MyListProperties>, MyListsCache>();
        }

        public static void ScavengeCaches(IUnityContainer container)
        {
            container.Resolve<IItemCache<MyListProperties>>().ScavengeCache();
        }

        public static void ClearCache(IUnityContainer container, string name)
        {
            // A null name clears the whole cache; any other name removes only that entry.
            if (name == null)
                container.Resolve<IItemCache<MyListProperties>>().ClearCache();
            else
                container.Resolve<IItemCache<MyListProperties>>().RemoveFromCache(name);
        }
    }
}
