/*
 * Reads, writes and acts on the XML kept in an embedded Excel OLE object's data store.
 * UpdateDataStore loads a definition through LoadEmbeddedData when none is passed, and
 * LoadEmbeddedData picks the definition type from the XML root name. For freshly copied objects it
 * then repairs and re-saves the definition through StoreInformation, and it queues the calculation
 * task the definition creates in Tasks. SimpleSave writes a definition back through the same
 * StoreInformation path. The static Is... helpers classify the stored text by its opening tag
 * without parsing it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Linq;
using Belnetor.Excel.Core;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore.Document;
using Belnetor.Excel.EmbeddedDataStore.Reports;
using Belnetor.Excel.EmbeddedDataStore.Overview;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using System.Globalization;
using ZallaRen.Communication;

namespace Belnetor.Excel.EmbeddedDataStore {
	public partial class EntityDataStore : IEntityDataStore {
		/// <summary>
		/// The usage counter and clock are resolved once here; the clock is passed to each
		/// time-series definition that LoadEmbeddedData builds.
		/// </summary>
		public EntityDataStore([NotNull] IExcelApplicationSource excel, [NotNull] ILogger logger, [NotNull] IResolver resolver, [NotNull] IOutputSettings outputSettings, [NotNull] IForeground foreground) {
			m_outputSettings = outputSettings;
			m_excel = excel;
			m_logger = logger;
			m_resolver = resolver;
			Tasks = new CalculationTaskCollection(foreground);
			m_usageCounter = resolver.Resolve<IUsageCounter>();
			m_clock = m_resolver.Resolve<IClock>();

		}

		public CalculationTaskCollection Tasks { get; }

		void IEntityDataStore.SimpleSave(IOleObjectFacade oleObject, IEmbeddedData dataStoreDefinition) {
			ArgumentNullExceptionEx.ThrowIfNull(oleObject, "oleObject");
			ArgumentNullExceptionEx.ThrowIfNull(dataStoreDefinition, "dataStoreDefinition");

			// The ?. makes a missing data store count as not just copied, so no position is pinned
			// in that case.
			StoreInformation(oleObject, dataStoreDefinition, oleObject.DataStore?.JustCopied == true);
		}

		public void UpdateDataStore(IOleObjectFacade oleObject, IEmbeddedData dataStoreDefinition) {
			ArgumentNullExceptionEx.ThrowIfNull(oleObject, "oleObject");
			var os = oleObject.DataStore;
			// An OLE object without a data store is left untouched and gets no task.
			if (os != null) {
				// With no definition given, it is read from the stored XML. A parse failure is
				// logged only when debug logging is on, and it is always rethrown, so no task is
				// queued.
				if (dataStoreDefinition == null) {
					try {
						dataStoreDefinition = LoadEmbeddedData(oleObject, m_outputSettings, m_clock);
					} catch (Exception ex) {
						if (m_logger.IsDebugEnabled) {
							m_logger.LogDebug(ex, "Failed to deserialize DataStoreDefinition.");
						}
						throw;
					}
					// Only definitions loaded here are counted, and they count as updates; a
					// definition passed in by the caller is not counted.
					UpdateCounter(dataStoreDefinition, true);
				}

				if (os.JustCopied) {
					dataStoreDefinition.IsCreate = os.JustCopied;
					// A copied object takes its sheet and object name when either name is empty,
					// and only then is the definition written back. With both names already set,
					// nothing is saved here.
					if (string.IsNullOrEmpty(dataStoreDefinition.DataStoreSheetName) || string.IsNullOrEmpty(dataStoreDefinition.DataStoreName)) {
						dataStoreDefinition.DataStoreSheetName = oleObject.Parent.Name;
						dataStoreDefinition.DataStoreName = oleObject.Name;
						StoreInformation(oleObject, dataStoreDefinition, os.JustCopied);
					}
					// Clearing the flag keeps a later call from treating the same object as a new
					// copy again.
					os.JustCopied = false;
				}

				// The definition must implement ICalculationTaskProvider or this cast throws; a
				// null task is simply not queued.
				var task = ((ICalculationTaskProvider)dataStoreDefinition).CreateTask(oleObject, m_resolver);
				if (task != null) {
					this.Tasks.Add(task);
				}
			}
		}

		/// <summary>
		/// The position fields are set before SaveToXml so that the pinned start row and column end
		/// up in the saved XML, with automatic positioning switched off.
		/// </summary>
		private static void StoreInformation(IOleObjectFacade oleObject, IEmbeddedData embeddedData, bool justCopied) {
			var manifest = new XDocument();
			if (justCopied) {
				if (embeddedData is IOutputDefinition outputDefinition) {
					outputDefinition.FixedColumnIndex = oleObject.StartColumn;
					outputDefinition.FixedRowIndex = oleObject.StartRow;
					outputDefinition.UseAutomaticPositioning = false;
				}
			}

			manifest.Add(new XElement(embeddedData.XmlRootName));
			((IXmlLoadSave)embeddedData).SaveToXml(manifest.Root);
			// XDocument.ToString emits no XML declaration, so the stored text begins directly with
			// the root tag, which is what the Is... prefix checks look for.
			oleObject.DataStore.Data = manifest.ToString(SaveOptions.DisableFormatting);
		}

		/// <summary>
		/// For example, DataStoreType Raw with update true increments Excel.TimeSeries.Raw.Update;
		/// any unlisted type goes to the Excel.Unknown counter.
		/// </summary>
		private void UpdateCounter(IEmbeddedData data, bool update) {
			var suffix = update ? ".Update" : ".Add";

			switch (data.DataStoreType) {
				case "Overview":
					m_usageCounter.Increment("Excel.Overview" + suffix);
					break;
				case "Report":
					m_usageCounter.Increment("Excel.Report" + suffix);
					break;
				case "Processed":
					m_usageCounter.Increment("Excel.TimeSeries.Processed" + suffix);
					break;
				case "Raw":
					m_usageCounter.Increment("Excel.TimeSeries.Raw" + suffix);
					break;
				case "Document":
					m_usageCounter.Increment("Excel.Document" + suffix);
					break;
				default:
					m_usageCounter.Increment("Excel.Unknown" + suffix);
					break;
			}
		}

		/// <summary>
		/// Two root names each map to the overview and document types, and DataStoreDefinition maps
		/// to the time-series type. Document definitions are seeded from the current output
		/// settings and then loaded from the XML, which may replace them. Any other root name
		/// throws XmlException.
		/// </summary>
		public static IEmbeddedData LoadEmbeddedData(IOleObjectFacade oleObject, IOutputSettings outputSettings, IClock clock) {
			var xDocument = LoadObjectXml(oleObject.DataStore);
			if (xDocument.Root == null)
				throw new System.Xml.XmlException("Root element is missing.");
			var element = xDocument.Root.Name.LocalName;

			switch (element) {
				case "OverviewDataStoreDefinition":
				case "OverviewDataStore":
					IEmbeddedData tmp = new OverviewDataStoreDefinition(outputSettings);
					((IXmlLoadSave)tmp).LoadFromXml(xDocument.Root);
					return tmp;
				case "ReportsStoreDefinition":
					var dataStoreDefinition1 = new ReportsStoreDefinition();
					dataStoreDefinition1.LoadFromXml(xDocument.Root);
					if (dataStoreDefinition1.CurrentReports.Count > 0)
						dataStoreDefinition1.CurrentReports[0].OleObject = oleObject;
					return dataStoreDefinition1;
				case "DataStoreDefinition":
					IEmbeddedData tmp1 = new SeriesDataStoreDefinition(outputSettings, clock);
					((IXmlLoadSave)tmp1).LoadFromXml(xDocument.Root);
					return tmp1;
				case "LinkedDocumentDataStoreDefinition":
				case "DocumentDataStoreDefinition":
					IEmbeddedData tmp2 = new DocumentDataStore() {
						OutputOrder = outputSettings.OutputOrder,
						OutputOrientation = outputSettings.OutputOrientation,
						ExcelMissingValueOutput = outputSettings.MissingValueOutput,
						PeriodDateType = outputSettings.PeriodDateType,
						TitlesAsLink = outputSettings.TitleAsLink
					};
					((IXmlLoadSave)tmp2).LoadFromXml(xDocument.Root);
					return tmp2;
				default:
					throw new System.Xml.XmlException(string.Format(
						CultureInfo.InvariantCulture,
						"Unknown type of data set '{0}'. This document might have been created with a later version of Quanovel.",
						element));
			}
		}

		/// <summary>
		/// The whole Data string is parsed, and malformed XML surfaces as the exception
		/// XDocument.Load throws.
		/// </summary>
		public static XDocument LoadObjectXml(IEmbeddedDataStore embeddedDataStore) {
			XDocument xDocument;
			using (var stringReader = new StringReader(embeddedDataStore.Data))
				xDocument = XDocument.Load(stringReader);
			return xDocument;
		}


		/// <summary>
		/// The match is ordinal on the raw text. The report, document and time-series checks need
		/// the exact tag with no attributes, while the overview check omits the closing bracket, so
		/// both &lt;OverviewDataStore&gt; and &lt;OverviewDataStoreDefinition&gt; match.
		/// </summary>
		public static bool IsEmbeddedDataStoreReport(IEmbeddedDataStore embeddedDataStore) {
			return embeddedDataStore.Data.StartsWith("<ReportsStoreDefinition>", StringComparison.Ordinal);
		}

		public static bool IsEmbeddedDataStoreOverview(IEmbeddedDataStore embeddedDataStore) {
			return embeddedDataStore.Data.StartsWith("<OverviewDataStore", StringComparison.Ordinal);
		}

		/// <summary>
		/// Accepts either document root, the same two names LoadEmbeddedData maps to
		/// DocumentDataStore.
		/// </summary>
		public static bool IsEmbeddedDataStoreDocument(IEmbeddedDataStore embeddedDataStore) {
			return embeddedDataStore.Data.StartsWith(string.Format(CultureInfo.InvariantCulture, "<{0}>", "DocumentDataStoreDefinition"), StringComparison.Ordinal) || embeddedDataStore.Data.StartsWith(string.Format(CultureInfo.InvariantCulture, "<{0}>", "LinkedDocumentDataStoreDefinition"), StringComparison.Ordinal);
		}

		public static bool IsEmbeddedDataStoreTimeSeries(IEmbeddedDataStore embeddedDataStore) {
			return embeddedDataStore.Data.StartsWith(string.Format(CultureInfo.InvariantCulture, "<{0}>", "DataStoreDefinition"), StringComparison.Ordinal);
		}

		private readonly IResolver m_resolver;
		private readonly ILogger m_logger;
		private readonly IUsageCounter m_usageCounter;
		private readonly IClock m_clock;
		private readonly IOutputSettings m_outputSettings;
	}
}
