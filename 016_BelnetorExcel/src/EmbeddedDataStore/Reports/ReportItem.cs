using System;
using System.Globalization;
using System.Xml.Linq;
using Belnetor.Excel.Core.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.EmbeddedDataStore.Reports;

public sealed class ReportItem: ViewModelBase, IXmlLoadSave, IDragDropItem
{
	private readonly string m_itemId;

	private string m_title;

	/// <summary>
	/// Initializes a ReportItem which includes the title and report templates
	/// </summary>
	public ReportItem()
	{
		// Fixed per instance and never saved to XML, so it only tells items apart for drag and
		// drop within one session.
		m_itemId = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
	}

	public string PrimaryName { get; set; }
	public ReportTemplate Report { get; set; }

	public string Title
	{
		get => m_title;
		set
		{
			if (m_title != value)
			{
				m_title = value;
				OnPropertyChanged(nameof(Title));
			}
		}
	}

	public MetaAttributeCollection Meta { get; set; }

	/// <inheritdoc />
	public void LoadFromXml(XElement document)
	{
		// Only the entity name is read back; Title, Meta and Report are not stored and have to be
		// set again after loading.
		PrimaryName = (string)document.Attribute("PrimaryName");
		OnPropertyChanged(nameof(PrimaryName));
	}

	/// <inheritdoc />
	public void SaveToXml(XElement document)
	{
		var node = new XElement("Entity");
		// Writes just the name, matching what LoadFromXml reads.
		node.Add(new XAttribute("PrimaryName", PrimaryName));
		document.Add(node);
	}

	/// <summary>Gets and sets the index of the entity in the collection.</summary>
	/// <value>The index of the entity in the collection.</value>
	public int DisplayIndex { get; set; }

	string IDragDropItem.Id => m_itemId;
}
