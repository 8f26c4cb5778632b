/*
 * Contract for picking a list as a PickedList, with document lists and a ShowOnlyDocumentLists
 * flag that callers can set before calling PickList.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public interface IListPickerController
    {
        bool ShowOnlyDocumentLists { get; set; }
        IReadOnlyList<ListProperties> DocumentLists { get; set; }

        PickedList PickList();
    }
}
