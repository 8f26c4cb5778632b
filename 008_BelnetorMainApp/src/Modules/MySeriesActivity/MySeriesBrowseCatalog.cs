using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.DataSeries;

namespace Belnetor.MainApp.Modules.MySeriesActivity
{
    /// <summary>
    /// The series stores shown in My series: the providers that keep the user's own series, that
    /// is those that are not read only.
    /// </summary>
    public sealed class MySeriesBrowseCatalog : BrowseCatalog
    {
        public MySeriesBrowseCatalog(ISeriesProviderManager seriesProviders)
            : base(seriesProviders)
        {
        }

        protected override async Task<bool> Includes(IBrowseProvider provider) => !await provider.IsReadOnly().ConfigureAwait(false);
    }
}
