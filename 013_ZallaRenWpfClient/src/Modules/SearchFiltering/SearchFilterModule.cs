using Unity;
using Unity.Injection;
using Unity.Lifetime;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
	/// <summary>
	/// Where an activity keeps its search filter sets apart from the others: their file extension,
	/// and the server file of their recently used and pinned sets, which the activity's menu shows
	/// (registered in the activity's container as the program's bootstrapper registers the shared ones).
	/// </summary>
	public static class SearchFilterModule
	{
		/// <summary>
		/// The name under which the file extension of the activity's filter sets is registered.
		/// </summary>
		public const string FileExtensionName = "SearchFilterFileExtension";

		private const string FilterGroupMru = "filtergroupmru";

		public static void RegisterStorageLocations(IUnityContainer container, string fileExtension, string remoteSettingsFile)
		{
			container.RegisterInstance(FileExtensionName, fileExtension);
			var settingsSource = container.Resolve<ServerSettingsSource>();
			settingsSource.Configure(remoteSettingsFile);
			container.RegisterType<ISearchFilterGroupSettings, SearchFilterGroupSettings>(new ContainerControlledLifetimeManager(),
				new PartialInjectionConstructor(SettingsMetadata.For(typeof(SearchFilterGroupSettings)), settingsSource));
			container.RegisterType<IPinnableMruRepositoryManager, PinnableMruRepositoryManager>(FilterGroupMru, new ContainerControlledLifetimeManager(),
				new PartialInjectionConstructor(new ResolvedParameter<ISearchFilterGroupSettings>()));
			container.RegisterType<IPinnableMruDocumentManager, PinnableMruDocumentManager>(FilterGroupMru, new ContainerControlledLifetimeManager(),
				new PartialInjectionConstructor(new ResolvedParameter<IPinnableMruRepositoryManager>(FilterGroupMru)));
		}

		/// <summary>
		/// What the search views build on: where they load and save their filter sets, the filters on
		/// attribute values, the processing of results and the report of their use.
		/// </summary>
		public static void RegisterSearchServices(IUnityContainer container)
		{
			container.RegisterType<ViewModel.FilterStorage.ISearchFilterStorageController, ViewModel.FilterStorage.SearchFilterStorageController>();
			container.RegisterSingleton<ZallaRen.EntityList.IEntityListDirectory, ZallaRen.EntityList.EntityListDirectory>();
			container.RegisterType<ISearchResultProcessor, SearchResultProcessor>();
			container.RegisterType<ZallaRen.EntityList.ISearchResultUsageReporter, SearchResultUsageReporter>();
		}
	}
}
