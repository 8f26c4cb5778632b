/*
 * Builds the action commands offered for a selection of time series and list items. FindActions
 * gathers entity identifiers from the selection context, or from the metadata attributes when the
 * context has no entity list. It returns nothing if cancellation was already requested or no
 * identifiers remain. Otherwise it asks InternalFindActions for the create-document, quick-view,
 * add-to-open-document and template commands, then appends browse-tree locate commands that
 * FindLocationCommands derives from the metadata alone. Every command is built through the
 * resolver, and one identifier list is handed to all commands from a single call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.Actions;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.EntityLocations;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.BrowseActivity.Actions;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Actions
{
	public sealed class ActionSource : IActionSource
	{
		readonly ZallaRen.IResolver m_resolver;
		readonly IActivityManager m_activityManager;
		readonly IDocumentCollection m_documents;
		readonly IEntityLocationDownloader m_entityLocationDownloader;
		readonly ZallaRen.Common.IErrorSink m_errorSink;
		readonly IStorageRepository m_storageRepository;

		public ActionSource(ZallaRen.IResolver resolver, IActivityManager activityManager, IDocumentCollection documents, IEntityLocationDownloader entityLocationDownloader, ZallaRen.Common.IErrorSink errorSink, IStorageRepository storageRepository)
		{
			m_resolver = resolver;
			m_activityManager = activityManager;
			m_documents = documents;
			m_entityLocationDownloader = entityLocationDownloader;
			m_errorSink = errorSink;
			m_storageRepository = storageRepository;
		}

		/// <summary>
		/// Cancellation is checked only once, on entry; the awaited downloads below do not receive
		/// the token.
		/// </summary>
		public async Task<IEnumerable<IActionCommand>> FindActions(IReadOnlyCollection<MetaAttributeCollection> metaCollections, ISelectionContext context, CancellationToken cancellationToken)
		{
			if (cancellationToken.IsCancellationRequested)
				return Array.Empty<IActionCommand>();

			// When the context has an entity list, only its time series are used and the metadata
			// is ignored, even if none match; only a null list selects the metadata path.
			var fromState = context.Entities?.Where(e => e.EntityType == "TimeSeries");
			// A TimeSeries collection without a PrimName maps to null, which WhereNotNull then
			// drops.
			var fromMeta = fromState ?? metaCollections.Where(m => m.TryGetFirstValue<string>("EntityType", out var type) && type == "TimeSeries").Select(m =>
			{
				if (m.TryGetFirstValue<string>("PrimName", out var primName))
					return (IEntityIdentifier)EntityIdentifier.TimeSeries(primName, null);

				return null;
			});

			var names = fromMeta!
#pragma warning disable IDE0305 // Simplify collection initialization
				.WhereNotNull()
				.ToList();
#pragma warning restore IDE0305 // Simplify collection initialization
			// List items are added whether or not they are time series; only lists whose ListType
			// is Region are left out.
			names.AddRange((context.Entities?.OfType<MyListsFileItemViewModel>().Where(l => l.ListType != "Region") ?? Enumerable.Empty<MyListsFileItemViewModel>()).Select(e => e));

			if (names.None())
				return Array.Empty<IActionCommand>();

			// Location commands depend only on metaCollections, so they are looked up even when
			// the names came from the context.
			var localesCommands = await FindLocationCommands(metaCollections);

			var commands = await InternalFindActions(names);
			// The result keeps the create, quick-view, document and template commands ahead of the
			// locate commands.
			return commands.Concat(localesCommands);
		}

		/// <summary>
		/// Produces locate commands only when the metadata reduces to one collection that is a
		/// TimeSeries with a PrimName; any other input yields an empty list.
		/// </summary>
		async Task<List<IActionCommand>> FindLocationCommands(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
		{
			var locatedCommands = new List<IActionCommand>();

			var singleCollection = metaCollections.SingleIfOnlyOneOrDefault();
			if (singleCollection is not null && singleCollection.TryGetFirstValue<string>("EntityType", out var entityType) && entityType == "TimeSeries" && singleCollection.TryGetFirstValue<string>("PrimName", out var primaryName))
			{
				// The download may reuse cached locations unless they have expired; each
				// downloaded item can give several titled locations, and each becomes its own
				// locate command.
				if ((await m_entityLocationDownloader.Download(primaryName, CachePreference.DownloadIfExpired).ConfigureAwait(false)).Result(out var locations, out var exception))
				{
					foreach (var (location, title) in locations.SelectMany(d => d.CreateUniqueTitles()))
						locatedCommands.Add(m_resolver.Resolve<LocateEntityInBrowseTreeActionCommand>(new LocateEntityInBrowseTreeActionCommandInitData(location, title, primaryName)));
				}
				else
				{
					// A failed download is reported, not thrown, so the remaining actions are
					// still returned.
					m_errorSink.ReportError(exception!, "Unable to retrieve path locations for '{0}'", primaryName);
				}
			}

			return locatedCommands;
		}

		/// <summary>
		/// Builds the commands in a fixed order: create document, quick view, one add-to-document
		/// per open analytics document, then templates.
		/// </summary>
		async Task<IReadOnlyCollection<IActionCommand>> InternalFindActions(IReadOnlyCollection<IEntityIdentifier> names)
		{
			var actions = new List<IActionCommand>
			{
				m_resolver.Resolve<CreateDocumentAction>().Initialize(names),
				m_resolver.Resolve<AddToQuickViewCommand>(names)
			};

			// Only open analytics documents whose CanAdd accepts these names get an add command.
			actions.AddRange(m_documents.OfType<AnalyticsDocument>().Where(document => document.CanAdd(names)).Select(document => m_resolver.Resolve<AddToDocumentCommand>().Initialize(document, names)));

			// Template commands are skipped while the Browse activity is current; a null current
			// activity counts as not Browse. The file listings of all template directories run
			// concurrently, and their results are flattened into one command per file.
			if (m_activityManager.Current?.Name != "Browse")
				actions.AddRange((await Task.WhenAll((await m_storageRepository.ListDirectories(StorageGroup.Templates, CachePreference.DownloadIfExpired).ConfigureAwait(false)).Select(async d =>
					  (await d.ListFiles(CachePreference.DownloadIfExpired).ConfigureAwait(false)).FilterTemplateVersions(!d.Path.IsQuanovelStore()))).ConfigureAwait(false))
					  .SelectMany(f => f)
					  .Select(f => m_resolver.Resolve<CreateOrReplaceTemplateCommand>(f, names))
					  .ToList());

			return actions;
		}

		/// <summary>
		/// This source offers neither an add-to-active nor a use-in-all command.
		/// </summary>
		public IActionCommand? GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections) => null;

		public IActionCommand? GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections) => null;
	}
}
