using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
	/// <summary>
	/// Interface of controller for choosing variable list.
	/// </summary>
	public interface IListPickerController
	{
		/// <summary>
		/// Gets and sets list that can be picked from in the document.
		/// </summary>
		IReadOnlyList<ListProperties> DocumentLists { get; set; }

		/// <summary>
		/// Sets and gest whether to only show picked list.
		/// </summary>
		bool ShowOnlyDocumentLists { get; set; }

		/// <summary>
		/// Picks list by it's kind and value.
		/// </summary>
		PickedList PickList();
	}
}
