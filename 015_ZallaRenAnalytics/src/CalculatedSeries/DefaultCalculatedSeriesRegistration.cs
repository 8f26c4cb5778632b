using System;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.Analytics.CalculatedSeries
{
    /// <summary>
    /// Wires the calculated series services into a Unity container, in the way of the other
    /// Default*Registration classes: caches first, then the controller and the data model.
    /// </summary>
    public static class DefaultCalculatedSeriesRegistration
    {
        public static void Register(IUnityContainer container)
        {
            RegisterCaches(container);

            // One controller per container, so its per-document child container is built once.
            container.RegisterType<ICalculatedSeriesController, CalculatedSeriesController>(new ContainerControlledLifetimeManager());
            // A new data model on each resolve: the controller fills one per loaded document.
            container.RegisterType<ICalculatedSeriesDataModel, CalculatedSeriesDataModel>();
            container.RegisterType<ICalculatedSeriesRepository, CalculatedSeriesRepository>(new ContainerControlledLifetimeManager());
        }

        public static void RegisterCaches(IUnityContainer container)
        {
            container.RegisterType<IItemCache<ValueTuple<Mri, Revision?>, ICalculatedSeriesDataModel>, CalculatedSeriesCache>(new ContainerControlledLifetimeManager());
        }

        public static void ScavengeCaches(IUnityContainer container)
        {
            container.Resolve<IItemCache<ValueTuple<Mri, Revision?>, ICalculatedSeriesDataModel>>().ScavengeCache();
        }
    }
}
