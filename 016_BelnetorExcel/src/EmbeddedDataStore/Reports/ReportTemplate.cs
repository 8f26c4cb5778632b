/*
 * Holds one report's template reference (source and name) and an ordered, observable list of
 * ReportItem entries. The list is read from and written to XML, and each item gets a DisplayIndex
 * in document order when loaded. The move-up and move-down commands shift the item at
 * SelectedReportIndex by one place. The drag-drop handlers reach the same list through the
 * IDragDropOwner members. GenerateTitles waits on a title generator, then sets a common title on
 * the template and a unique title on each item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Templates;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using static ZallaRen.Common.Extensions.EnumerableExtensions;

namespace Belnetor.Excel.EmbeddedDataStore.Reports;
public sealed class ReportTemplate: ViewModelBase, IXmlLoadSave, IReportTemplate, IDragDropOwner<ReportItem>
{
	public ReportTemplate()
	{
		ReportsItems = new ObservableCollection<ReportItem>();
		MoveEntityUp = new DelegateCommand<object>(DoMoveEntityUp, CanEntityMoveUp);
		MoveEntityDown = new DelegateCommand<object>(DoMoveEntityDown, CanEntityMoveDown);
		ColumnsDropSourceHandler = new DragDropData<ReportTemplate, ReportItem>(this);
		ColumnsDropTargetHandler = new DragDropData<ReportTemplate, ReportItem>(this);
	}

	/// <inheritdoc/>
	public ICommand MoveEntityUp { get; }

	/// <inheritdoc/>
	public ICommand MoveEntityDown { get; }

	public TemplateReference FindTemplateReference(ITemplateReferenceCollectionSource source)
	{
		// Waits synchronously on the asynchronous reference list through .Result, then returns the
		// first reference whose Source equals TemplateSource, or null when none matches.
		foreach (var templateReference in source.TemplateReferencesAsync.Result)
		{
			if (templateReference.Source == TemplateSource)
			{
				return templateReference;
			}
		}

		return null;
	}

	public string TemplateSource { get; set; }
	public string TemplateName { get; set; }

	public IList<ReportItem> ReportsItems { get; }
	public IOleObjectFacade OleObject { get; set; }

	private int m_selectedReportIndex;

	public int SelectedReportIndex
	{
		get => m_selectedReportIndex;
		set
		{
			if (value != m_selectedReportIndex)
			{
				m_selectedReportIndex = value;
				// Both commands re-query their CanExecute checks after every index change, so
				// bound controls update; for example, reaching index 0 disables moving up.
				OnPropertyChanged("SelectedReportIndex");
				((DelegateCommand<object>)MoveEntityUp).RaiseCanExecuteChanged();
				((DelegateCommand<object>)MoveEntityDown).RaiseCanExecuteChanged();
			}
		}
	}

	private string m_title;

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

	/// <summary>
	/// Gets or sets a value indicating whether new target method.
	/// </summary>
	/// <value>
	/// 	<c>true</c> if the new target method; otherwise, <c>false</c>.
	/// </value>
	public bool NewTarget { get; set; }

	private bool m_isHighlighted;
	public bool IsHighlighted
	{
		get => m_isHighlighted;
		set
		{
			if (m_isHighlighted != value)
			{
				m_isHighlighted = value;
				OnPropertyChanged(nameof(IsHighlighted));
			}
		}
	}

	public void LoadFromXml(XElement document)
	{
		// Clearing first makes a reload replace the existing items instead of appending to them.
		ReportsItems.Clear();

		TemplateSource = (string)document.Attribute("TemplateReferenceSource");
		TemplateName = (string)document.Attribute("TemplateReferenceName");

		var entities = document.ElementOrThrow("Entities");
		// Indexes count from 0 in element order, so the third child of Entities gets DisplayIndex
		// 2; MoveEntity does not update these values later.
		int displayIndex = 0;
		foreach (var node in entities.Elements())
		{
			var item = new ReportItem
			{
				DisplayIndex = displayIndex++
			};

			item.LoadFromXml(node);
			// Each item keeps a back-reference to the template that owns it.
			item.Report = this;
			ReportsItems.Add(item);
		}
	}

	public void SaveToXml(XElement document)
	{
		// LoadFromXml reads only attributes and the Entities child of the element it is given, so
		// this element name is not checked on load.
		var node = new XElement("ReportItem");
		node.Add(new XAttribute("TemplateReferenceSource", TemplateSource));
		node.Add(new XAttribute("TemplateReferenceName", TemplateName));

		var entities = new XElement("Entities");

		foreach (ReportItem item in ReportsItems)
		{
			item.SaveToXml(entities);
		}

		node.Add(entities);
		document.Add(node);
	}

	public void GenerateTitles(ITitleGenerator titleGenerator)
	{
		if (ReportsItems.Count > 0)
		{
			// The entity type is read from the first item's metadata only and is used for the
			// whole list.
			string entityType = ReportsItems.First().Meta.GetFirstValue<string>("EntityType");

			var result = titleGenerator.GetCommonAndUniqueTitlesForEntities(entityType,
				ReportsItems.Select(item => item.Meta)).Result;

			Title = result.CommonTitle;
			// The loop is bounded by the number of unique titles, so any items beyond that count
			// keep their current titles.
			for (int i = 0; i < result.UniqueTitles.Count; ++i)
			{
				ReportsItems[i].Title = result.UniqueTitles[i];
			}
		}
	}

	private bool CanEntityMoveUp(object parameter)
	{
		return SelectedReportIndex > 0;
	}

	private void DoMoveEntityUp(object parameter)
	{
		// With post-decrement, oldIndex keeps the previous value while the property drops by one
		// (3 becomes 2). The setter fires its notifications before the list is moved.
		var oldIndex = SelectedReportIndex--;
		MoveEntity(oldIndex, SelectedReportIndex);
	}

	private bool CanEntityMoveDown(object parameter)
	{
		// Moving down is allowed only when a next item exists: with 4 items, index 2 can move but
		// index 3 cannot.
		return SelectedReportIndex + 1 < ReportsItems.Count;
	}

	private void DoMoveEntityDown(object parameter)
	{
		var oldIndex = SelectedReportIndex++;
		MoveEntity(oldIndex, SelectedReportIndex);
	}

	public void MoveEntity(int oldIndex, int newIndex)
	{
		// Only newIndex is checked, so callers must pass a valid oldIndex.
		if (newIndex < 0 || newIndex >= ReportsItems.Count)
		{
			return;
		}

		var item = ReportsItems[oldIndex];

		// newIndex is applied after the removal, so moving index 1 to 3 in a five-item list leaves
		// the item at final position 3.
		ReportsItems.RemoveAt(oldIndex);
		ReportsItems.Insert(newIndex, item);

		SelectedReportIndex = newIndex;
	}

	#region IDragDropOwner implementation

	/// <inheritdoc />
	public IDropSource ColumnsDropSourceHandler { get; }

	/// <inheritdoc />
	public IDropTarget ColumnsDropTargetHandler { get; }

	ReportItem IDragDropOwner<ReportItem>.GetItemById(string id)
	{
		foreach (IDragDropItem item in ReportsItems)
		{
			if (item.Id.Equals(id, System.StringComparison.Ordinal))
			{
				return (ReportItem)item;
			}
		}

		return null;
	}

	int IDragDropOwner<ReportItem>.GetTargetIndex(ReportItem target,
		DropInsertLocation location)
	{
		// The drop location argument is not used; the result is the target's current index in the
		// list.
		return ReportsItems.IndexOf(a => a.Equals(target));
	}

	/// <summary>
	/// The cast holds because ReportsItems is get-only and the constructor assigns it an
	/// ObservableCollection.
	/// </summary>
	ObservableCollection<ReportItem> IDragDropOwner<ReportItem>.Items =>
		(ObservableCollection<ReportItem>)ReportsItems;

    /// <inheritdoc />
    public ReportItem CurrentItem { get; set; }

    bool IDragDropOwner<ReportItem>.IsValidTarget(ReportItem source,
		ReportItem target)
	{
		return true;
	}

	void IDragDropOwner<ReportItem>.OnDropped(ReportItem source)
	{
	}

	#endregion
}
