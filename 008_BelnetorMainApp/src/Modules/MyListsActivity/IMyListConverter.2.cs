/*
 * Asynchronously converts a list into a dictionary that maps string keys to string values.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.MyListsActivity
{
    public interface IMyListConverter
    {
        Task<Dictionary<string, string>> Convert(ListPropertiesBase list);
    }
}
