// Stand-in for Prism.Unity (namespace Prism.Unity): the service locator over a Unity container.
using CommonServiceLocator;
using Unity;

namespace Prism.Unity
{
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer m_container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            m_container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key) => m_container.Resolve(serviceType, key);

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => m_container.ResolveAll(serviceType);
    }
}
