/*
 * A basket view model that raises property change notifications, adds series by primary name,
 * returns its series, shows meta information and reports a count.
 */
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.ComponentModel;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    public interface ISeriesBasketViewModel : INotifyPropertyChanged
    {
        void AddSeries(IReadOnlyCollection<string> primaryNames);

        Series[] GetContent();

        void ShowSeriesInformation(MetaAttributeCollection metaAttributeCollection);

        int Count { get; }
    }
}
