using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.EmbeddedDataStore.OutputFormatters;
using ZallaRen;
using ZallaRen.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.EmbeddedDataStore.Reports;

/// <summary>
/// Defines a single embedded Reports store in the workbook
/// </summary>
public sealed class ReportsStoreDefinition: IReportsStoreDefinition, IEmbeddedData, IXmlLoadSave, ICalculationTaskProvider
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ReportsStoreDefinition" /> class.
	/// </summary>
	public ReportsStoreDefinition()
	{
		// The setter is private, so this list object stays the same for the store's whole life;
		// callers may keep a reference to it.
		this.CurrentReports = new ObservableCollection<ReportTemplate>();

		// Event-driven datastore if this object is utilized externally DataStoreType will be overwritten
		this.DataStoreType = "Report";
	}

	/// <summary>
	/// Gets the report definitions for the current store
	/// </summary>
	public IList<ReportTemplate> CurrentReports { get; private set; }

	/// <inheritdoc/>
	public string DataStoreName { get; set; }

	/// <inheritdoc/>
	public string DataStoreSheetName { get; set; }

	/// <inheritdoc/>
	public string DataStoreType { get; set; }

	/// <inheritdoc/>
	public bool CanSelectTarget { get; set; }

	/// <inheritdoc/>
	public bool IsCreate { get; set; }

	/// <inheritdoc/>
	public bool NewTarget { get; set; }

	/// <inheritdoc/>
	public string XmlRootName => "ReportsStoreDefinition";

	/// <inheritdoc/>
	public void LoadFromXml(XElement document)
	{
		// Cleared first so loading replaces the definitions rather than adding to any already
		// held.
		this.CurrentReports.Clear();

		// The cast yields null when the element is absent, while DataStoreSheetName keeps its
		// earlier value in that case.
		this.DataStoreName = (string)document.Element("DataStoreName");
		var sheetNameElement = document.Element("DataStoreSheetName");
		if (sheetNameElement != null)
		{
			this.DataStoreSheetName = sheetNameElement.Value;
		}

		var dataStore = document.Element("ReportItems");
		if (dataStore != null)
		{
			// Every child element is read as a template, whatever its name, in document order,
			// which sets the order of CurrentReports.
			foreach (var e in dataStore.Elements())
			{
				var analysis = new ReportTemplate();
				analysis.LoadFromXml(e);

				this.CurrentReports.Add(analysis);
			}
		}
	}

	/// <inheritdoc/>
	public void SaveToXml(XElement document)
	{
		document.Add(new XElement("DataStoreName", this.DataStoreName));
		// Always written, even when null, so LoadFromXml finds the element on the next load.
		document.Add(new XElement("DataStoreSheetName", this.DataStoreSheetName));

		var dataStore = new XElement("ReportItems");
		foreach (var analysis in this.CurrentReports)
		{
			analysis.SaveToXml(dataStore);
		}

		document.Add(dataStore);
	}

	/// <summary>
	/// Creates the task.
	/// </summary>
	/// <returns></returns>
	public CalculationTask CreateTask(IOleObjectFacade oleObject, IResolver resolver)
	{
		ExcelReportOutputFormatter formatter = resolver.Resolve<ExcelReportOutputFormatter>();
		// The formatter gets this store before the task is built, so the task's output goes
		// through this definition.
		formatter.Initialize(this);

		var titleGenerator = resolver.Resolve<ICustomTitleGenerator>();
		return resolver.Resolve<ReportCalculationTask>(resolver, titleGenerator, formatter, this);
	}
}
