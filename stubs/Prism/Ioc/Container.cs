// Stand-in for the Prism library (Prism.Ioc): only the members that the parts call.
using CommonServiceLocator;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry RegisterSingleton(Type from, Type to);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }

    public static class ContainerRegistryExtensions
    {
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
    }

    /// <summary>The application's container, found through the service locator that the bootstrapper sets up.</summary>
    public static class ContainerLocator
    {
        public static IContainerProvider Container => ServiceLocator.Current.GetInstance<IContainerExtension>();
    }
}
