/*
 * Registers the EViews infrastructure services in a Unity container. The attribute creator,
 * description interpreter, frequency converter, observation value creator and quad-monthly
 * converter are container-controlled, so each resolve shares one instance. The series loader has
 * no lifetime manager, so Unity creates a new instance on every resolve.
 */
using Unity;
using Unity.Lifetime;
using ZallaRen.Communication.Entity;
using ZallaRen.Unity;

namespace Belnetor.EViews.Infrastructure
{
    public static class DefaultEViewsRegistrations
    {
        public static void Register(IUnityContainer container)
        {
            container.RegisterType<IEViewsSeriesAttributeCreator, EViewsSeriesAttributeCreator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEViewsAttributeDescriptInterpreter, EViewsAttributeDescriptionInterpreter>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEViewsFrequencyConverter, EViewsFrequencyConverter>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEViewsObservationValueCreator, EViewsObservationValueCreator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IQuadMonthlyToMonthlyFrequencyConverter, QuadMonthlyToMonthlyFrequencyConverter>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEViewsSeriesLoader, EViewsSeriesDataLoader>();
        }
    }
}
