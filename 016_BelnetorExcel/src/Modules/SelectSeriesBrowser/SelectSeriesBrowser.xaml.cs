/*
 * Declares two small records: a view whose DataContext is a search activity that pairs header text
 * with a search view model.
 */
using System.Windows.Controls;
using Belnetor.Excel.Core.Modules.ProcessingLists;
using Belnetor.Excel.Modules.AddFormulas;
using ZallaRen;
using ZallaRen.WpfClient.ViewModels;
using Prism.Events;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

public record MockView(SearchActivity DataContext);
public record SearchActivity(string HeaderInfo, GenericSearchActivityViewModel ViewModel);
