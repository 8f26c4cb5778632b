using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.MyListsActivity;

/// <summary>
/// Retrieves series keys and phrases from mylist
/// </summary>
public interface IMyListConverter
{
    /// <summary>
    /// Returns the list of series keys and phrases from the supplied mylist
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public Task<Dictionary<string, string>> Convert(ListPropertiesBase list);
}
