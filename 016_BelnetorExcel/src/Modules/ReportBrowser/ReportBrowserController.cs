/*
 * Opens the report dialog, either to create reports or to edit those stored in an existing OLE
 * object. For an object, its embedded XML is loaded into the reports store and the first report is
 * tied back to the object. Each item's metadata is then fetched through the entity loader, titles
 * are generated, and that first report becomes active. The window gets its own scoped region
 * manager, an entity browser view is placed in it, and the modal dialog is shown. Any exception on
 * the way goes to the error sink instead of propagating to the caller.
 */
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore;
using Belnetor.Excel.EmbeddedDataStore.Reports;
using Belnetor.Excel.Utilities;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.Notifications;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Prism.Regions;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Belnetor.Excel.Modules.ReportBrowser
{
	public sealed class ReportBrowserController : IReportBrowserController
	{
		private readonly ITitleGenerator            m_titleGenerator;
		private readonly NotificationController     m_notificationController;
		private readonly IEntityLoader              m_entityLoader;
		private readonly ILogger                    m_logger;
		private readonly ICultureChanger            m_cultureChanger;
		private readonly IRegionManager             m_regionManager;
		private readonly IResolver                  m_resolver;
		private readonly IErrorSink                 m_errorSink;
		private readonly IModalDialogHost           m_dialogHost;

		public ReportBrowserController(ILogger logger, IRegionManager regionManager, IErrorSink errorSink, IResolver resolver, IModalDialogHost dialogHost, ICultureChanger cultureChanger, IEntityLoader entityLoader, ITitleGenerator titleGenerator, NotificationController notificationController)
		{
			m_regionManager              = regionManager;
			m_resolver                   = resolver;
			m_dialogHost                 = dialogHost;
			m_errorSink                  = errorSink;
			m_logger                     = logger;
			m_cultureChanger             = cultureChanger;
			m_entityLoader               = entityLoader;
			m_titleGenerator             = titleGenerator;
			m_notificationController     = notificationController;
		}

		void IReportBrowserController.ShowDialog(IOleObjectFacade oleObject, IExcelWindowFacade excelWindow)
		{
			try
			{
				var             model               = m_resolver.Resolve<ReportBrowserViewModel>();
				model.Initialize(excelWindow);

				var             dataManager         = model.DataManager;
				model.ButtonText                    = "_Add";
				model.DialogTitle                   = "Create reports";

				if (oleObject != null)
				{
					// Reading the data store and parsing its XML run under the changed culture;
					// the scope ends before InitializeData downloads metadata.
					using (m_cultureChanger.ChangeCulture())
					{
						var embeddedDataStore = oleObject.DataStore;
						if (embeddedDataStore == null)
						{
							// This exception reaches the outer catch, so it is reported through
							// the error sink and no dialog opens.
							throw new ArgumentException("The object must be of type IEmbeddedDataStore", nameof(oleObject));
						}

						try
						{
							var document     = EntityDataStore.LoadObjectXml(embeddedDataStore);
							dataManager.ReportsDataStore.LoadFromXml(document.Root);
							if (dataManager.ReportsDataStore.CurrentReports.Count > 0)
							{
								// The count check keeps First from throwing on an empty list; only
								// the first report gets the OLE object.
								dataManager.ReportsDataStore.CurrentReports.First().OleObject = oleObject;
							}

						}
						catch (Exception exception)
						{
							// The failure is logged only when debug logging is on, then rethrown
							// unchanged so the outer catch reports it.
							if (m_logger.IsDebugEnabled)
							{
								m_logger.LogDebug(exception, "Failed to deserialize ReportsStoreDefinition.");
							}
							throw;
						}

						dataManager.ReportsDataStore.DataStoreName = oleObject.Name;
						// In edit mode the store takes the object's name, and the target cannot be
						// re-selected.
						dataManager.ReportsDataStore.CanSelectTarget = false;
					}

					model.ButtonText             = "Upd_ate";
					model.DialogTitle            = "Edit report";

					// This blocks until all item metadata is downloaded, before the dialog is
					// built.
					InitializeData(dataManager.ReportsDataStore);

					if (dataManager.ReportsDataStore.CurrentReports.Count > 0)
					{
						dataManager.ActiveReport = dataManager.ReportsDataStore.CurrentReports.First();
				}
				}
				else
				{
					// Create mode: any reports already in the store are cleared so the dialog
					// starts empty.
					dataManager.ReportsDataStore.CurrentReports.Clear();
				}
				var             view                = (System.Windows.Window)model.View;
				// The region manager is scoped to this window, so "EntityBrowseRegion" is looked
				// up in the dialog and not in the main shell.
				var             scopedRegionManager = RegionManagerHelper.AttachRegionManager(m_regionManager, view);

				// Notifications are routed to the dialog's regions only while this block is open,
				// that is, until the modal dialog closes.
				using (m_notificationController.UseRegionManager(scopedRegionManager))
				{
					var             entityBrowser           = m_resolver.Resolve<IEntityBrowseViewModel>();
					entityBrowser.State                     = m_resolver.Resolve<IEntityBrowserState>("browse");
					entityBrowser.BrowseMode                = BrowseMode.BrowseAndSelect;
					entityBrowser.TreeName                  = "browse";
					// The browser's tree is loaded before its view is placed in the region.
					entityBrowser.Reload();
				
					scopedRegionManager.Regions["EntityBrowseRegion"].Add(entityBrowser.View);

					m_dialogHost.ShowDialog<IReportBrowserDialogView, IWindowPositionConfiguration>(model);
				}
			}
			catch (Exception exception)
			{
				m_errorSink.ReportError(exception);
			}
		}

		private void InitializeData(IReportsStoreDefinition definition)
		{
			// Names are deduplicated, so if two reports both contain item "A", "A" is downloaded
			// only once.
			var             primaryNames = definition.CurrentReports.SelectMany(report => report.ReportsItems).Select(item => item.PrimaryName).Distinct();
			// Task.WhenAll joins the loader's tasks, and .Result blocks the calling thread until
			// every download has finished.
			var             result       = Task.WhenAll(m_entityLoader.DownloadEntitiesAndDeserializeAsync(primaryNames.ToArray(), null, false, CachePreference.DownloadIfExpired, CancellationToken.None)).Result;
			// Results carrying a DownloadError are dropped, so their items fall through to the
			// error branch below.
			var             dictionary   = result.Where(downloadResult => downloadResult.DownloadError == null).Select(downloadResult => downloadResult.Data).ToDictionary(data => data.PrimaryName, data => data.MetaAttributes);

			foreach (var report in definition.CurrentReports)
			{
				foreach (var item in report.ReportsItems)
				{
					if (dictionary.TryGetValue(item.PrimaryName, out var metaAttributes))
					{
						item.Meta = metaAttributes;
					}
					else
					{
						// Placeholder metadata marks the failed item; for an item named "X" the
						// description reads "Error downloading X".
						item.Meta = new ZallaRen.Common.Entities.MetaAttributeCollection();
						item.Meta.Add("EntityType",  "Error");
						item.Meta.Add("Description", string.Format(CultureInfo.InvariantCulture, "Error downloading {0}", item.PrimaryName));
					}
				}

				// Titles are generated only after every item in the report has metadata, either
				// real or placeholder.
				report.GenerateTitles(m_titleGenerator);
			}
		}
	}
}
