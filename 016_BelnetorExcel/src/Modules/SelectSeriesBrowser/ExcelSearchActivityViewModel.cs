using ZallaRen;
using ZallaRen.Common;
using ZallaRen.EntityList;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The search pane of the select series dialog (its <see cref="SearchActivity"/>): the
    /// framework's search. The add-in offers no code samples of a search: no command of it asks for them.
    /// </summary>
    public sealed class ExcelSearchActivityViewModel : GenericSearchActivityViewModel
    {
        public ExcelSearchActivityViewModel(SearchFiltersViewModel filtering, SearchSuggestionViewModel searchSuggestion,
            IEntityListManager entityListManager, ISearchResultProcessor processor, ISearchActivityViewState state,
            IResolver resolver, IErrorSink errorSink)
            : base(filtering, searchSuggestion, entityListManager, processor, state, resolver, errorSink)
        {
        }

        public override void HandleGenerateCodeSample(object arg)
        {
        }
    }
}
