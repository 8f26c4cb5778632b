/*
 * Registers the list services in a Unity container and offers maintenance calls on the shared
 * list-properties cache. Run Register before ScavengeCaches or ClearCache, because both resolve
 * the cache registration it creates.
 */
using Unity;
using ZallaRen.Analytics.Lists;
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
            // With a singleton lifetime, every resolve, including those in ScavengeCaches and
            // ClearCache, reaches the same MyListsCache instance.
            container.RegisterSingleton<DataSeries.IItemCache<AnalyticsProperties.Lists.MyListProperties>, MyListsCache>();
        }

        public static void ScavengeCaches(IUnityContainer container)
        {
            container.Resolve<DataSeries.IItemCache<AnalyticsProperties.Lists.MyListProperties>>().ScavengeCache();
        }

        public static void ClearCache(IUnityContainer container, string name)
        {
            // A null name empties the whole cache; any other name removes only that entry.
            if (name == null)
            {
                container.Resolve<DataSeries.IItemCache<AnalyticsProperties.Lists.MyListProperties>>().ClearCache();
            }
            else
            {
                container.Resolve<DataSeries.IItemCache<AnalyticsProperties.Lists.MyListProperties>>().RemoveFromCache(name);
            }
        }
    }
}
