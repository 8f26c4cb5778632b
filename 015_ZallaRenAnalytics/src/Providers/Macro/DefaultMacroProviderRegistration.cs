/*
 * Wires the macro subsystem into a Unity container. Register first sets up the two caches, then
 * binds the series and filter providers, the macro provider, five named MacroTypeProvider
 * implementations, the type loader, the file repository and the serializer. ScavengeCaches
 * resolves the same two cache registrations that RegisterCaches creates, so it only works after
 * RegisterCaches has run. Bindings with ContainerControlledLifetimeManager resolve to one shared
 * instance per container.
 */
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage.Remote;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace ZallaRen.Analytics.Providers.Macro
{
    public static class DefaultMacroProviderRegistration
    {
        public static void Register(IUnityContainer container)
        {
            RegisterCaches(container);
            // The name keeps this binding separate from any other ISeriesProvider registration in
            // the same container.
            container.RegisterType<ISeriesProvider, MacroSeriesProvider>("MacroSeriesProvider");
            // With no lifetime manager, Unity creates a new MacroUtilities on each resolve.
            container.RegisterType<IMacroRegionFilterProvider, MacroUtilities>();
            container.RegisterType<IMacroProvider, MacroProvider>(new ContainerControlledLifetimeManager());
            // All five type providers share the MacroTypeProvider service type, and only their
            // distinct names keep them registered side by side rather than replacing one another.
            container.RegisterType<MacroTypeProvider, BuiltInTypeProvider>("BuiltInProvider", new ContainerControlledLifetimeManager());
            container.RegisterType<MacroTypeProvider, EntityTypeProvider>("EntityProvider", new ContainerControlledLifetimeManager());
            container.RegisterType<MacroTypeProvider, AttributeTypeProvider>("AttributeProvider", new ContainerControlledLifetimeManager());
            container.RegisterType<MacroTypeProvider, DocumentTypeProvider>("DocumentProvider", new ContainerControlledLifetimeManager());
            container.RegisterType<MacroTypeProvider, FileStorageMacroTypeProvider>("FileStorageMacroProvider", new ContainerControlledLifetimeManager());
            container.RegisterType<IMacroTypeLoader, MacroTypeLoader>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMacroFileRepository, MacroFileRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMetaAttributeCollectionSerializer, MetaAttributeCollectionSerializer>();
            // This open generic singleton gives each closed DotNetClassType<T> its own single
            // instance, which DocumentTypeProvider resolves.
            container.RegisterSingleton(typeof(DotNetClassType<>));
        }

        public static void RegisterCaches(IUnityContainer container)
        {
            container.RegisterType<IItemCache<ItemIdentifier, MacroResult>, MacroResultCache>(new ContainerControlledLifetimeManager());
            container.RegisterType<IItemCache<MacroType>, MacroTypeCache>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Both caches are scavenged through the container, so the same singleton instances that
        /// RegisterCaches bound are the ones affected.
        /// </summary>
        public static void ScavengeCaches(IUnityContainer container)
        {
            container.Resolve<IItemCache<ItemIdentifier, MacroResult>>().ScavengeCache();
            container.Resolve<IItemCache<MacroType>>().ScavengeCache();
        }
    }
}
