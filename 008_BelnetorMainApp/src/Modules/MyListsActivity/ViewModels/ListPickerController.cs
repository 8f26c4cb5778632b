/*
 * Opens the list picker as a modal dialog and returns the chosen list. Callers set DocumentLists
 * and ShowOnlyDocumentLists before calling PickList, because those values are passed to a fresh
 * dialog model on every call.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    public class ListPickerController : IListPickerController
    {
        public IReadOnlyList<ListProperties> DocumentLists { get; set; }
        public bool ShowOnlyDocumentLists { get; set; }

        public PickedList PickList()
        {
            var dialogViewModel = m_dialogViewModelFactory();
            dialogViewModel.Init(DocumentLists, ShowOnlyDocumentLists);
            var result = m_modalDialogHost.ShowDialog(dialogViewModel);
            // A false or null dialog result (cancelled or closed) yields null.
            if (result is true)
            {
                return dialogViewModel.PickedList;
            }

            return null;
        }

        private readonly IModalDialogHost m_modalDialogHost;
        private readonly Func<ListPickerDialogViewModel> m_dialogViewModelFactory;

        public ListPickerController(IModalDialogHost modalDialogHost, Func<ListPickerDialogViewModel> dialogViewModelFactory)
        {
            m_modalDialogHost = modalDialogHost;
            m_dialogViewModelFactory = dialogViewModelFactory;
        }
    }
}
