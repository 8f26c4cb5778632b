/*
 * Registers the central-database provider's types in a Unity container. Named registrations let
 * NavigationTree and its nodes resolve child nodes by 'CentralDatabaseSeriesProvider' plus an
 * element name. The download controllers, communicator and loaders are registered as
 * container-wide single instances. Call Register while setting up the container, before anything
 * resolves these interfaces.
 */
using ZallaRen.Browse.TreeModel;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Unity;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public static class DefaultCentralDatabaseRegistration
    {
        public static void Register(IUnityContainer container)
        {
            container.RegisterType<ISeriesProvider, CentralDatabaseSeriesProvider>("CentralDatabaseSeriesProvider");
            container.RegisterType<INavigationTree, NavigationTree>("CentralDatabaseSeriesProvider");
            // The suffixes 'Node' and 'NodeRef' match the element local names that tree nodes
            // append to 'CentralDatabaseSeriesProvider' when creating children. For example, a
            // child element named Node resolves to NavigationTreeNestedNode.
            container.RegisterType<NavigationTreeNodeBase, NavigationTreeNestedNode>("CentralDatabaseSeriesProviderNode");
            container.RegisterType<NavigationTreeNodeBase, NavigationTreeRefNode>("CentralDatabaseSeriesProviderNodeRef");

            // ContainerControlledLifetimeManager makes each controller one shared instance per
            // container, so any state it holds is shared by everyone who resolves it.
            container.RegisterType<ICentralDatabaseDeleteDownloadController, CentralDatabaseDeleteDownloadController>(
                new ContainerControlledLifetimeManager());
            container.RegisterType<ICentralDatabaseMoveOrCopyDownloadController, CentralDatabaseMoveOrCopyDownloadController>(
                new ContainerControlledLifetimeManager());
            container.RegisterType<ICentralDatabaseUpdateDownloadController, CentralDatabaseUpdateDownloadController>(
                new ContainerControlledLifetimeManager());
            container.RegisterType<ICentralDatabaseSeriesDownloadController, CentralDatabaseSeriesDownloadController>(
                new ContainerControlledLifetimeManager());
            container
                .RegisterType<ICentralDatabasePathSearchDownloadController, CentralDatabasePathSearchDownloadController>(
                    new ContainerControlledLifetimeManager());
            container.RegisterType<ICentralDatabaseTextSearchDownloadController, CentralDatabaseTextSearchDownloadController>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<ICentralDatabaseCommunicator, CentralDatabaseCommunicator>(
                new ContainerControlledLifetimeManager());
            container.RegisterType<ICentralDatabaseTreeLoader, CentralDatabaseTreeLoader>(
                new ContainerControlledLifetimeManager());
            container.RegisterType<ICentralDatabaseSearchResultLoader, CentralDatabaseSearchResultLoader>(
                new ContainerControlledLifetimeManager());
            container.RegisterType<ISeriesProvider, CentralDatabaseSeriesProvider>("CentralDatabaseSeriesProvider");

            // Both interfaces map to InHouseCategoryCollectionSource with Unity's default
            // transient lifetime, so each resolution yields its own instance.
            container.RegisterType<IInHouseCategoryCollectionSource, InHouseCategoryCollectionSource>();
            container.RegisterType<IInHouseCategoryCollector, InHouseCategoryCollectionSource>();

            container.RegisterType<ICentralDatabaseDefinitionCollectionSource, CentralDatabaseDefinitionCollectionSource>(
                new ExternallyControlledLifetimeManagerEx());
        }
    }
}
