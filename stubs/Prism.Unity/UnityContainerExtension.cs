// Stand-in for Prism.Unity (namespace Prism.Unity.Ioc): Prism's container interfaces over a Unity container.
using Prism.Ioc;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity.Ioc
{
    public class UnityContainerExtension : IContainerExtension
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IUnityContainer Instance { get; }

        public IContainerRegistry Register(Type from, Type to)
        {
            Instance.RegisterType(from, to);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            Instance.RegisterType(from, to, new ContainerControlledLifetimeManager());
            return this;
        }

        public object Resolve(Type type) => Instance.Resolve(type);
    }
}
