/*
 * Registers the release catalog implementation in a Unity container.
 */
using ZallaRen.Common;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.DataRelease
{
    public static class DefaultReleaseRegistration
    {
        public static void Register(IUnityContainer container)
        {
            // The container-controlled lifetime makes every resolve of IReleaseCatalog return one
            // shared ReleaseCatalog instance.
            container.RegisterType<IReleaseCatalog, ReleaseCatalog>(new ContainerControlledLifetimeManager());
        }
    }
}
